/*
 * Drives an encyclopedia popup whose pages are lists of help cards. Awake builds a fixed pool of
 * cards per category, parents them under HelpCardParent with their index in the name, and wires
 * each tagged button to HandleButtonPressedEvent. A category button shows its pool through
 * ShowHelpCards, then fills each card with Setup through the matching Refresh method. Update turns
 * a quick press and release on one card into SelectHelpCard, which toggles the card and requests a
 * layout. LateUpdate then stacks the cards by height and scrolls to the chosen one.
 * CurrentHelpCards is the shared state: null on the main menu, otherwise one of the pools.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using I2.Loc;
using Dig.Common;
using static Dig.Common.Utils;
using TMPro;

namespace Dig
{
    public class HelpMenu : MonoBehaviour
    {

        /// <summary>
        /// Cloned once per card by InstantiateHelpCard; the prefab must carry a HelpCardScript,
        /// because its component is what gets stored in the pools.
        /// </summary>
        public GameObject Prefab_HelpCard;

        public MenuScroll MenuScroll;
        public PopupDialog PopupScript;

        public GameObject HelpMainMenuParent;
        public Transform HelpCardParent;
        public Localize HeaderTitle;

        public GameObject HelpBackButton;


        /// <summary>
        /// One pool per category, filled once in Awake; a card's position in its list, its Setup
        /// index and the number in its object name are the same value.
        /// </summary>
        List<HelpCardScript> TowerHelpCards = new List<HelpCardScript>();
        List<HelpCardScript> TrapHelpCards = new List<HelpCardScript>();
        List<HelpCardScript> SupportHelpCards = new List<HelpCardScript>();
        List<HelpCardScript> EnemyHelpCards = new List<HelpCardScript>();
        List<HelpCardScript> ResourceHelpCards = new List<HelpCardScript>();
        List<HelpCardScript> ItemHelpCards = new List<HelpCardScript>();


        /// <summary>
        /// Null while the main menu is shown; ShowHelpCards points it at one of the pools, and
        /// SelectHelpCard and LateUpdate index into it.
        /// </summary>
        List<HelpCardScript> CurrentHelpCards;


        /// <summary>
        /// Layout request read by LateUpdate; it stays set across frames while any card reports
        /// UpdatingHeight.
        /// </summary>
        bool layingOutItems = false;

        /// <summary>
        /// -1 means no card to scroll to; set by SelectHelpCard and consumed after one LateUpdate
        /// layout pass.
        /// </summary>
        int JustSelectedIndex = -1;


        /// <summary>
        /// Seconds the left button has been held since the last press; -1 after a release stops it
        /// growing until the next press resets it to 0.
        /// </summary>
        float mouseHoldTime = 0;
        GameObject leftMouseDownGameObject = null;
        /// <summary>
        /// Real time, not scaled time, so hold durations are still measured when the game's time
        /// scale is zero.
        /// </summary>
        float lastUpdateTime;

        void Awake()
        {
            // Pool sizes must cover the highest index used by the matching Refresh method (11
            // towers, 8 resources, 3 support, 3 traps, 30 enemies, 4 items), or Setup indexing
            // throws.
            for (int i = 0; i < 12; i++)
            {
                InstantiateHelpCard(i, TowerHelpCards);
            }
            for (int i = 0; i < 9; i++)
            {
                InstantiateHelpCard(i, ResourceHelpCards);
            }
            for (int i = 0; i < 4; i++)
            {
                InstantiateHelpCard(i, SupportHelpCards);
            }
            for (int i = 0; i < 4; i++)
            {
                InstantiateHelpCard(i, TrapHelpCards);
            }
            for (int i = 0; i < 31; i++)
            {
                InstantiateHelpCard(i, EnemyHelpCards);
            }
            for (int i = 0; i < 5; i++)
            {
                InstantiateHelpCard(i, ItemHelpCards);
            }


            // FindGameObjectsWithTag returns only active objects, so a tagged button that is
            // inactive during Awake never gets the handler.
            GameObject[] buttons = GameObject.FindGameObjectsWithTag("HelpButton");
            foreach (GameObject go in buttons)
            {
                go.GetComponent<tk2dButton>().ButtonPressedEvent += new tk2dButton.ButtonHandlerDelegate(HandleButtonPressedEvent);
            }

            // Marks the final card of each pool; indexing Count - 1 needs every pool to be
            // non-empty, which the loops above ensure.
            ResourceHelpCards[ResourceHelpCards.Count - 1].SetAsLastItem();
            TowerHelpCards[TowerHelpCards.Count - 1].SetAsLastItem();
            SupportHelpCards[SupportHelpCards.Count - 1].SetAsLastItem();
            TrapHelpCards[TrapHelpCards.Count - 1].SetAsLastItem();
            
            EnemyHelpCards[EnemyHelpCards.Count - 1].SetAsLastItem();
            ItemHelpCards[ItemHelpCards.Count - 1].SetAsLastItem();
        }

        void Start()
        {
            // Resets only the horizontal offset and keeps the designed y and z.
            gameObject.transform.localPosition = new Vector3(0f, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);

            // Seeds the timer so the first Update's delta is measured from here rather than from
            // zero.
            lastUpdateTime = Time.realtimeSinceStartup;
            Hide(false);
        }

        void Update()
        {
            // Only the first press is recorded while one is pending, so the release below compares
            // against the object under the original press.
            if (Input.GetMouseButtonDown(0))
            {
                mouseHoldTime = 0;
                if (leftMouseDownGameObject == null)
                {
                    leftMouseDownGameObject = GetClickedGameObject();
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // A tap needs no active scrolling, a hold under half a second and a hit on press;
                // a press at 1.0 s released at 1.3 s gives 0.3 and counts.
                if (!MenuScroll.UserIsScrolling && mouseHoldTime < 0.5f && leftMouseDownGameObject != null)
                {
                    GameObject clickedGameObject = GetClickedGameObject();
                    if (clickedGameObject != null && clickedGameObject == leftMouseDownGameObject)
                    {
                        try
                        {
                            // A card named "HelpCard_7" parses to 7 and toggles card 7; any
                            // exception from the parse or the selection is discarded, so the tap
                            // simply does nothing.
                            if (clickedGameObject.name.StartsWith("HelpCard_"))
                            {
                                SelectHelpCard(Convert.ToInt32(clickedGameObject.name.Replace("HelpCard_", string.Empty)), false);
                            }
                        }
                        catch { }
                    }
                }
                // Cleared on every release, tap or not, so the next press records a fresh object.
                leftMouseDownGameObject = null;
                mouseHoldTime = -1;
            }
            else
            {
                if (mouseHoldTime >= 0)
                {
                    // Adds the real time elapsed since the previous frame, only while a hold is
                    // being timed.
                    mouseHoldTime += Time.realtimeSinceStartup - lastUpdateTime;
                }
            }
            lastUpdateTime = Time.realtimeSinceStartup;

        }

        void LateUpdate()
        {
            // LateUpdate runs after every Update, so card heights changed during this frame are
            // already in place when the cards are stacked.
            if (layingOutItems && CurrentHelpCards != null)
            {
                layingOutItems = false;
                // Each card sits at minus the summed heights above it: heights 100, 150 and 80
                // give y 0, -100 and -250 with total 330.
                float total = 0;
                for (int i = 0; i < CurrentHelpCards.Count; i++)
                {
                    CurrentHelpCards[i].transform.localPosition = new Vector3(0, -total, 0);
                    total += CurrentHelpCards[i].Height;
                    // A card still animating its height keeps the flag set, so the stacking is
                    // redone next frame with the new heights.
                    if (CurrentHelpCards[i].UpdatingHeight)
                    {
                        layingOutItems = true;
                    }
                }
                // Scrolls only when the card ended up selected, so closing a card moves nothing;
                // the range runs from the card's top to its top minus its expanded height.
                if (JustSelectedIndex != -1 && CurrentHelpCards[JustSelectedIndex].Selected)
                {
                    MenuScroll.MoveToShowRange(CurrentHelpCards[JustSelectedIndex].transform.localPosition.y, CurrentHelpCards[JustSelectedIndex].transform.localPosition.y - CurrentHelpCards[JustSelectedIndex].ExpandedHeight);
                }
                // Cleared after the first pass, so the scroll happens once per selection, using
                // the positions of that frame.
                JustSelectedIndex = -1;
                // Content shorter than the visible height gives a negative max range.
                MenuScroll.SetMaxRange(total - MenuScroll.VisibleHeight);
            }
        }

        GameObject GetClickedGameObject()
        {
            // Only colliders on the layer named ClickableObject can be hit; the ray is cast from
            // the main camera through the mouse position, up to 1000 units.
            LayerMask touchInputMask = 1 << LayerMask.NameToLayer("ClickableObject");

            Ray currentRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;

            if (Physics.Raycast(currentRay, out hitInfo, 1000, touchInputMask))
            {
                return hitInfo.collider.gameObject;
            }
            return null;
        }

        /// <summary>
        /// Listing order fixes both the on-screen order and the index that taps and SelectHelpCard
        /// use.
        /// </summary>
        public void RefreshTowerCards()
        {
            TowerHelpCards[0].Setup(0, TowerType.IceBolt);
            TowerHelpCards[1].Setup(1, TowerType.FrostBolt);
            TowerHelpCards[2].Setup(2, TowerType.LongBolt);
            TowerHelpCards[3].Setup(3, TowerType.Fire);
            TowerHelpCards[4].Setup(4, TowerType.Rapid);
            TowerHelpCards[5].Setup(5, TowerType.FireBomb);
            TowerHelpCards[6].Setup(6, TowerType.Lightning);
            TowerHelpCards[7].Setup(7, TowerType.Branching);
            TowerHelpCards[8].Setup(8, TowerType.Charging);
            TowerHelpCards[9].Setup(9, TowerType.Earth);
            TowerHelpCards[10].Setup(10, TowerType.Splash);
            TowerHelpCards[11].Setup(11, TowerType.Concussion);
        }

        public void RefreshResourceCards()
        {
            ResourceHelpCards[0].Setup(0, TileType.Gold);
            ResourceHelpCards[1].Setup(1, TileType.Crystal);
            ResourceHelpCards[2].Setup(2, TileType.Power);
            ResourceHelpCards[3].Setup(3, TileType.Diamond);
            ResourceHelpCards[4].Setup(4, TileType.Map);
            ResourceHelpCards[5].Setup(5, TileType.Stone);
            ResourceHelpCards[6].Setup(6, TileType.Tunnel);
            ResourceHelpCards[7].Setup(7, TileType.Relic);
            ResourceHelpCards[8].Setup(8, TileType.Lava);
        }

        public void RefreshSupportCards()
        {
            SupportHelpCards[0].Setup(0, SupportType.Range);
            SupportHelpCards[1].Setup(1, SupportType.XP);
            SupportHelpCards[2].Setup(2, SupportType.Damage);
            SupportHelpCards[3].Setup(3, SupportType.Gold);
        }

        public void RefreshTrapCards()
        {
            TrapHelpCards[0].Setup(0, MineType.Damage);
            TrapHelpCards[1].Setup(1, MineType.Freeze);
            TrapHelpCards[2].Setup(2, MineType.Sticky);
            TrapHelpCards[3].Setup(3, MineType.Acid);
        }

        public void RefreshItemCards()
        {
            ItemHelpCards[0].Setup(0, ItemType.Missile);
            ItemHelpCards[1].Setup(1, ItemType.PowerOrb);
            ItemHelpCards[2].Setup(2, ItemType.Freeze);
            ItemHelpCards[3].Setup(3, ItemType.TreasureChest);
            ItemHelpCards[4].Setup(4, ItemType.Fireball);
        }

        /// <summary>
        /// Each card is keyed by enemy type plus level; ShowEnemyHelp finds a card only if its
        /// exact pair appears here.
        /// </summary>
        public void RefreshEnemyCards()
        {
            EnemyHelpCards[0].Setup(0, EnemyType.Weak, 1, false);
            EnemyHelpCards[1].Setup(1, EnemyType.Weak, 2, false);

            EnemyHelpCards[2].Setup(2, EnemyType.Fast, 1, false);
            EnemyHelpCards[3].Setup(3, EnemyType.Fast, 2, false);
            EnemyHelpCards[4].Setup(4, EnemyType.Fast, 3, false);

            EnemyHelpCards[5].Setup(5, EnemyType.Normal, 1, false);
            EnemyHelpCards[6].Setup(6, EnemyType.Normal, 2, false);
            EnemyHelpCards[7].Setup(7, EnemyType.Normal, 3, false);

            EnemyHelpCards[8].Setup(8, EnemyType.Tough, 1, false);
            EnemyHelpCards[9].Setup(9, EnemyType.Tough, 2, false);
            EnemyHelpCards[10].Setup(10, EnemyType.Tough, 3, false);

            EnemyHelpCards[11].Setup(11, EnemyType.Armored, 1, false);
            EnemyHelpCards[12].Setup(12, EnemyType.Armored, 2, false);
            EnemyHelpCards[13].Setup(13, EnemyType.Armored, 3, false);

            EnemyHelpCards[14].Setup(14, EnemyType.IceElemental, 1, false);
            EnemyHelpCards[15].Setup(15, EnemyType.FireElemental, 1, false);
            EnemyHelpCards[16].Setup(16, EnemyType.LightningElemental, 1, false);
            EnemyHelpCards[17].Setup(17, EnemyType.EarthElemental, 1, false);
            EnemyHelpCards[18].Setup(18, EnemyType.Splitter, 1, false);
            EnemyHelpCards[19].Setup(19, EnemyType.Splitter, 2, false);
            EnemyHelpCards[20].Setup(20, EnemyType.Splitter, 3, false);
            EnemyHelpCards[21].Setup(21, EnemyType.Splitter, 4, false);

            EnemyHelpCards[22].Setup(22, EnemyType.Ghost, 1, false);
            EnemyHelpCards[23].Setup(23, EnemyType.Ghost, 2, false);

            EnemyHelpCards[24].Setup(24, EnemyType.Taunt, 1, false);
            EnemyHelpCards[25].Setup(25, EnemyType.Taunt, 2, false);

            EnemyHelpCards[26].Setup(26, EnemyType.Spawner, 1, false);
            EnemyHelpCards[27].Setup(27, EnemyType.Spawner, 2, false);

            EnemyHelpCards[28].Setup(28, EnemyType.Destroyer, 1, false);
            EnemyHelpCards[29].Setup(29, EnemyType.Destroyer, 2, false);

            EnemyHelpCards[30].Setup(30, EnemyType.FinalBoss, 1, false);
        }

        /// <summary>
        /// Hiding does not clear CurrentHelpCards; the next Show resets it through ShowMainMenu.
        /// </summary>
        public void Hide(bool animate)
        {
            PopupScript.Hide(animate);
            if (animate)
            {
                HideCardsOffScreen();
            }

        }

        /// <summary>
        /// Every Show returns to the main menu, so a page left open on the previous visit is
        /// deselected and closed.
        /// </summary>
        public void Show(bool animate)
        {
            gameObject.SetActive(true);
            PopupScript.Show(animate);
            ShowMainMenu();
        }

        void HideCardsOffScreen()
        {
            if (CurrentHelpCards != null)
            {
                for (int i = 0; i < CurrentHelpCards.Count; i++)
                {
                    CurrentHelpCards[i].HideIfOffScreen();
                }
            }
        }

        void ShowAllCards()
        {
            if (CurrentHelpCards != null)
            {
                for (int i = 0; i < CurrentHelpCards.Count; i++)
                {
                    CurrentHelpCards[i].Show();
                }
            }
        }

        public void ShowMainMenu()
        {
            // The header is reset here because ShowHelpCards replaces it with the page title.
            HeaderTitle.SetTerm("Label/Encyclopedia");

            if (CurrentHelpCards != null)
            {
                for (int i = 0; i < CurrentHelpCards.Count; i++)
                {
                    // Deselects before hiding so a card reopened later on this page starts
                    // collapsed.
                    CurrentHelpCards[i].Select(false, false);
                    CurrentHelpCards[i].Hide();
                }
                CurrentHelpCards = null;
            }
            HelpCardParent.gameObject.SetActive(false);
            HelpMainMenuParent.SetActive(true);
            HelpBackButton.SetActive(false);
        }

        /// <summary>
        /// Opens the enemy page at the enemy stored in the game state as newly seen.
        /// </summary>
        public void ShowEnemyHelp()
        {
            ShowEnemyHelp(Utils.gameState.NewlySeenEnemy, Utils.gameState.NewlySeenEnemyLevel);
        }

        /// <summary>
        /// The page is shown before RefreshEnemyCards so the cards are active when set up; if no
        /// card matches the type and level, the page opens with nothing selected.
        /// </summary>
        public void ShowEnemyHelp(EnemyType enemyType, int enemyLevel)
        {
            ShowHelpCards("Label/Enemies", EnemyHelpCards);
            
            RefreshEnemyCards();
            foreach (HelpCardScript hcs in EnemyHelpCards)
            {
                if (hcs.EnemyType == enemyType && hcs.EnemyLevel == enemyLevel)
                {
                    // forceSelect keeps the card open even if it was already selected, and the
                    // loop stops at the first match.
                    SelectHelpCard(hcs.Index, true);
                    break;
                }
            }
        }

        /// <summary>
        /// Resets the scroll first so a new page starts at the top, then requests a layout that
        /// LateUpdate carries out.
        /// </summary>
        void ShowHelpCards(string LocaliseKey, List<HelpCardScript> list)
        {
            MenuScroll.Reset();
            
            HeaderTitle.SetTerm(LocaliseKey);
            HelpBackButton.SetActive(true);

            CurrentHelpCards = list;
            for (int i = 0; i < CurrentHelpCards.Count; i++)
            {
                CurrentHelpCards[i].Show();
            }
            HelpCardParent.gameObject.SetActive(true);
            HelpMainMenuParent.SetActive(false);

            // Activating the menu object here lets ShowEnemyHelp open a page while the menu object
            // is inactive.
            gameObject.SetActive(true);
            layingOutItems = true;
        }

        /// <summary>
        /// Toggles the card unless forceSelect, which always opens it; the index is not
        /// range-checked, so a value outside CurrentHelpCards throws.
        /// </summary>
        void SelectHelpCard(int index, bool forceSelect)
        {
            if (forceSelect || !CurrentHelpCards[index].Selected)
            {
                //Open
                Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.WindowOpen);
                CurrentHelpCards[index].Select(true);
                // Recorded on both branches, but LateUpdate scrolls only to a card that is still
                // selected.
                JustSelectedIndex = index;
            }
            else
            {
                //Close

                Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.WindowClose);
                CurrentHelpCards[index].Select(false);
                JustSelectedIndex = index;
            }
            layingOutItems = true;
        }

        void InstantiateHelpCard(int index, List<HelpCardScript> list)
        {
            // Clones start inactive under HelpCardParent; ShowHelpCards activates them through
            // Show when their page opens.
            GameObject instance = GameObject.Instantiate(Prefab_HelpCard);
            instance.transform.parent = HelpCardParent;
            // The index in the name is what Update parses to find the card, so it must match the
            // card's position in its list.
            instance.name = "HelpCard_" + index;
            instance.SetActive(false);
            list.Add(instance.GetComponent<HelpCardScript>());
        }

        /// <summary>
        /// Dispatches on the button object's name; names not listed are ignored. Each category case
        /// plays a sound, shows the pool, fills it with Setup, then logs the page.
        /// </summary>
        void HandleButtonPressedEvent(tk2dButton source)
        {
            switch (source.name)
            {
                case "Help_Close":
                    Hide(true);
                    break;
                case "Help_Back":
                    Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.ButtonSmall);
                    ShowMainMenu();
                    break;
                case "Help_Towers":
                    Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Button);
                    ShowHelpCards("Label/Defense_Towers", TowerHelpCards);
                    RefreshTowerCards();
                    Utils.LogEvent("Encyclopedia Details", "Page", "Defense Towers", false, true);
                    break;
                case "Help_Traps":
                    Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Button);
                    ShowHelpCards("Label/Traps", TrapHelpCards);
                    RefreshTrapCards();
                    Utils.LogEvent("Encyclopedia Details", "Page", "Traps", false, true);
                    break;
                case "Help_Enemies":
                    Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Button);
                    ShowHelpCards("Label/Enemies", EnemyHelpCards);
                    RefreshEnemyCards();
                    Utils.LogEvent("Encyclopedia Details", "Page", "Enemies", false, true);
                    break;
                case "Help_Support":
                    Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Button);
                    ShowHelpCards("Label/Support_Towers", SupportHelpCards);
                    RefreshSupportCards();
                    Utils.LogEvent("Encyclopedia Details", "Page", "Support Towers", false, true);
                    break;
                case "Help_Resources":
                    Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Button);
                    ShowHelpCards("Label/Resources", ResourceHelpCards);
                    RefreshResourceCards();
                    Utils.LogEvent("Encyclopedia Details", "Page", "Resources", false, true);
                    break;
                case "Help_Items":
                    Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Button);
                    ShowHelpCards("Label/Items", ItemHelpCards);
                    RefreshItemCards();
                    Utils.LogEvent("Encyclopedia Details", "Page", "Items", false, true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns whether the back press was consumed: on a card page it goes to the main menu, on
        /// the main menu it closes the popup, and it returns false when the popup is not active.
        /// </summary>
        public bool HandleBackButton()
        {
            if (PopupScript.IsActive())
            {
                if (HelpCardParent.gameObject.activeSelf)
                {
                    ShowMainMenu();
                }
                else
                {
                    Hide(true);
                }
                return true;
            }
            return false;
        }

    }
}
