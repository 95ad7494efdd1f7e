/*
 * Drives one item slot. Setup binds an ItemDefinition and resets its cooldown and purchase count.
 * StartCooldown starts a countdown that Update drains by scaled game time while the game is not
 * paused. UpdateButton picks the border and icon sprites from the locked, selected, enabled and
 * cooldown state. Cost is the definition's diamond cost unless MakeFree zeroes it, and both CanUse
 * and Enabled compare it with the player's diamonds.
 */
using UnityEngine;

using Dig.Common;

namespace Dig
{
    public class ItemBarButton : MonoBehaviour
    {
        public tk2dSprite BorderSprite;
        public tk2dSprite IconSprite;

        public GameObject CostParent;
        public TMPro.TextMeshPro CostLabel;
        public TMPro.TextMeshPro CostLabelOutline;

        public tk2dSlicedSprite DisabledSprite;

        public ItemDefinition ItemDefinition;

        public int TimesBought;

        float CooldownCounter = 0;

        bool forcedDisabled = false;
        bool isFree;

        public int Cost
        {
            get
            {
                return isFree ? 0 : ItemDefinition.DiamondCost;
            }
        }

        public string ItemShortName
        {
            get
            {
                return ItemDefinition.ShortName;
            }
        }

        public bool CanUse
        {
            get
            {
                // Stricter than Enabled: it also needs the slot selected and the cooldown
                // finished.
                return !Locked && Selected && !forcedDisabled && CooldownCounter <= 0 && Cost <= Utils.playerData.Diamonds;
            }
        }

        public bool Enabled
        {
            get
            {
                return !Locked && !forcedDisabled && Cost <= Utils.playerData.Diamonds;
            }
        }

        bool _selected;

        public bool Selected
        {
            get
            {
                return _selected;
            }
            // Every assignment redraws the sprites, even when the value is unchanged.
            set
            {
                _selected = value;
                UpdateButton();
            }
        }

        public bool Locked = false;


        void Awake()
        {
        }

        void Start()
        {
            // The cooldown overlay starts hidden; UpdateCooldown shows it only while a countdown
            // runs.
            DisabledSprite.gameObject.SetActive(false);
        }

        void Update()
        {
            if (Utils.gameState.Paused)
            {
                return;
            }
            if (CooldownCounter > 0)
            {
                // Scaled by the game speed: a cooldown of 10 at SpeedModifier 2 drains in 5
                // seconds. Overshoot is clamped to 0 so the overlay math never sees a negative
                // value.
                CooldownCounter -= Time.deltaTime * Utils.gameState.SpeedModifier;
                if (CooldownCounter <= 0)
                {
                    CooldownCounter = 0;
                }
                UpdateCooldown();
            }
        }

        public void MakeFree(bool free)
        {
            isFree = free;
            // Labels are rewritten because Cost depends on isFree.
            CostLabel.text = Cost.ToString();
            CostLabelOutline.text = Cost.ToString();
            UpdateButton();
        }

        public void Setup(ItemDefinition id)
        {
            ItemDefinition = id;

            CooldownCounter = 0;
            TimesBought = 0;

            CostLabel.text = Cost.ToString();
            CostLabelOutline.text = Cost.ToString();

            UpdateCooldown();
        }

        public void StartCooldown()
        {
            CooldownCounter = ItemDefinition.Cooldown;
            UpdateCooldown();

            UpdateButton();

            // Free uses start a cooldown but are not counted as purchases.
            if (!isFree)
            {
                TimesBought++;
            }
        }

        public void UpdateButton()
        {
            CostParent.SetActive(!Locked);
            BorderSprite.SetSprite(Selected ? "Interface_Items_Frame_Highlight" : "Interface_Items_Frame");
            if (Locked)
            {
                IconSprite.SetSprite("Interface_Items_Locked");
            }
            else if (Selected)
            {
                // A selected slot shows a tick, greyed while disabled or cooling down.
                IconSprite.SetSprite((Enabled && CooldownCounter <= 0) ? "Interface_Items_Tick" : "Interface_Items_Tick_Grey");
            }
            else
            {
                // The grey variant is the icon name plus "_Grey", so that sprite must exist next
                // to each item icon.
                IconSprite.SetSprite((Enabled && CooldownCounter <= 0) ? ItemDefinition.IconName : ItemDefinition.IconName + "_Grey");
            }
        }

        public void ForceDisabled(bool disable)
        {
            forcedDisabled = disable;
            UpdateButton();
        }

        void UpdateCooldown()
        {
            if (CooldownCounter > 0)
            {
                DisabledSprite.gameObject.SetActive(true);
                // Overlay width is fixed at 50 and its height shrinks with the remaining fraction:
                // Cooldown 10 with 2.5 left gives 50 by 12.5.
                DisabledSprite.dimensions = new Vector2(50, 50 * (CooldownCounter / ItemDefinition.Cooldown));
            }
            else
            {
                DisabledSprite.gameObject.SetActive(false);
                // Redraws the icon when the countdown ends, so it leaves its grey state.
                UpdateButton();
            }

        }

    }
}
