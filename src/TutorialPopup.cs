/*
 * Shows one tutorial panel at a time, chosen by a TutorialScreen value, and scales it in and out
 * from Update. ShowScreen hides every panel, picks the panel for the value and decides whether it
 * is a full-screen tip or an inline tip. A full-screen tip fades in a dimming background and
 * pauses the game once fully grown; an inline tip leaves play running. Update drives the shared
 * scale, delay and direction fields; Close reverses the animation, and Hide deactivates the popup
 * when the shrink reaches zero.
 */
using UnityEngine;
using Dig.Common;

namespace Dig {
	public class TutorialPopup : MonoBehaviour {
	
		public GameObject Background_XL1, Background_XL2;
		public GameObject CloseButton_XL1, CloseButton_XL2;

		/// <summary>
		/// Names every tip ShowScreen can display; None has no case there, so showing it only hides
		/// the panels and displays nothing.
		/// </summary>
		public enum TutorialScreen
		{
			None,
			Level_00_DeadEnd,
			Level_01_Startup,
			Level_01_Digging,
			Level_01_Towers,
			Level_01_IceTower,
			Level_01_FireTower,
			Level_01_Gold,
			Level_01_Map,
			Level_01_Enemies,
			Level_01_AffordTower,
			Level_01A_RelicMode,
			Level_01A_Relic,
			Level_01_SpeedMode,
			Level_02_Startup1,
			Level_02_Startup2,
			Level_02_GameSpeed,
			Level_02_TowerCanUpgrade,
			Level_03_Startup,
			Level_03_BuildIce,
			Level_03_BuildEarth,
			Level_03_BuildRange,
			Level_03_SupportSummary,
			Level_03_Crystal,
			Level_04_Startup,
			Level_04_Power,
			Level_05_Startup,
			Level_05_BuildTrap,
			Level_05_TrapSummary,
			Level_05_Diamond,
			Level_05_FreeMissile,
			Level_05_FreeFreeze,
			Level_05_FreeFireball,
			Level_06_Startup,
			Level_07_Startup,
			Level_08_Startup,
			Level_09_Startup,
			Level_10_Startup,
			Level_11_Startup,
			Level_12_Startup,
			Level_13_Startup,
			Level_14_Startup,
			Level_15_Startup,
			Level_19_Startup,
			Level_22_Startup,
			Level_16_Elemental_Ice,
			Level_21_Elemental_Fire,
			Level_27_Elemental_Lightning,
			Level_30_Elemental_Earth,
			Survival_Startup,
			NewEnemy,
		};
		
		public GameObject Level_00_DeadEnd;
		public GameObject Level_01_Startup, Level_01_Digging, Level_01_Towers, Level_01_IceTower, Level_01_FireTower, Level_01_Gold, Level_01_Map, Level_01_Enemies, Level_01_AffordTower, Level_01A_RelicMode, Level_01A_Relic, Level_01_SpeedMode;
		public GameObject Level_02_Startup1, Level_02_Startup2, Level_02_TowerCanUpgrade, Level_02_GameSpeed;
		public GameObject Level_03_Startup, Level_03_BuildIce, Level_03_BuildLightning, Level_03_BuildRange, Level_03_SupportSummary, Level_03_Crystal;
		public GameObject Level_04_Startup, Level_04_Power;
		public GameObject Level_05_Startup, Level_05_Diamond, Level_05_BuildTrap, Level_05_TrapSummary, Level_05_FreeMissile, Level_05_FreeFreeze, Level_05_FreeFireball;
		
		public GameObject Level_06_Startup, Level_07_Startup, Level_08_Startup, Level_09_Startup, Level_10_Startup, Level_11_Startup, Level_12_Startup, Level_13_Startup, Level_14_Startup,
		Level_15_Startup, Level_19_Startup, Level_22_Startup;
		
		public GameObject Level_16_Elemental_Ice, Level_21_Elemental_Fire, Level_27_Elemental_Lightning, Level_30_Elemental_Earth;
		public GameObject Survival_Startup;
		
		public GameObject NewEnemy;

		/// <summary>
		/// Filled in by ShowScreen for the NewEnemy tip, from the enemy and level the game state
		/// recorded as newly seen.
		/// </summary>
		public HelpCardScript NewEnemyHeldCard;

		/// <summary>
		/// Dimming sprite behind full-screen tips, found by child name in Awake; Update checks
		/// whether it is active to tell a full-screen tip from an inline one.
		/// </summary>
		private tk2dSlicedSprite TutorialScreenBackground;
		/// <summary>
		/// Set by ShowScreen and reset to None by Close, so it names the tip currently on screen.
		/// </summary>
		public TutorialScreen CurrentTutorialScreen = TutorialScreen.None;
		/// <summary>
		/// The object Update scales: the panel itself for inline tips, or the panel's parent for
		/// full-screen tips.
		/// </summary>
		GameObject AnimatingObject;
		bool Animating = false;
		bool Growing = false;
		/// <summary>
		/// Current uniform scale, kept between 0 and 1; half of it is also used as the background
		/// alpha.
		/// </summary>
		float scale = 0;
		/// <summary>
		/// Scale change per second: 4 while growing, so a grow takes a quarter second, and 8 while
		/// shrinking, so a shrink takes an eighth of a second.
		/// </summary>
		float scaleSpeed = 2f;
		/// <summary>
		/// Seconds still to wait before the grow starts; Update counts it down.
		/// </summary>
		float showDelay = 0;
		
	    void Awake () {
			// The popup needs a child named TutorialScreenBackground carrying a tk2dSlicedSprite;
			// without one this line throws.
			TutorialScreenBackground = transform.FindChild("TutorialScreenBackground").GetComponent<tk2dSlicedSprite>();
			// Centres the new enemy panel horizontally while keeping its y and z.
			NewEnemy.transform.localPosition = new Vector3(0, NewEnemy.transform.localPosition.y, NewEnemy.transform.localPosition.z);
	    }

		/// <summary>
		/// Deactivates the XL backgrounds and every panel field. The dimming sprite and the parents
		/// that ShowScreen activates for full-screen tips are left as they are.
		/// </summary>
		void HideAll()
		{
			Background_XL1.SetActive(false);
			Background_XL2.SetActive(false);

			Level_00_DeadEnd.SetActive(false);
			
			Level_01_Startup.SetActive(false);
			Level_01_Digging.SetActive(false);
			Level_01_Towers.SetActive(false);
			Level_01_FireTower.SetActive(false);
			Level_01_IceTower.SetActive(false);
			Level_01_Gold.SetActive(false);
			Level_01_Map.SetActive(false);
			Level_01_Enemies.SetActive(false);
			Level_01_AffordTower.SetActive(false);
			Level_01A_RelicMode.SetActive(false);
			Level_01A_Relic.SetActive(false);
			Level_01_SpeedMode.SetActive(false);
			
			Level_02_Startup1.SetActive(false);
			Level_02_Startup2.SetActive(false);
			Level_02_GameSpeed.SetActive(false);
			Level_02_TowerCanUpgrade.SetActive(false);
			
			Level_03_Startup.SetActive(false);
			Level_04_Power.SetActive(false);
			Level_04_Startup.SetActive(false);
			Level_03_BuildIce.SetActive(false);
			Level_03_BuildLightning.SetActive(false);
			Level_03_BuildRange.SetActive(false);
			Level_03_SupportSummary.SetActive(false);
			Level_03_Crystal.SetActive(false);
			
			Level_05_Startup.SetActive(false);
			Level_05_BuildTrap.SetActive(false);
			Level_05_TrapSummary.SetActive(false);
			Level_05_Diamond.SetActive(false);
			Level_05_FreeMissile.SetActive(false);
			Level_05_FreeFreeze.SetActive(false);
			Level_05_FreeFireball.SetActive(false);
			
			Level_06_Startup.SetActive(false);
			Level_07_Startup.SetActive(false);
			Level_08_Startup.SetActive(false);
			Level_09_Startup.SetActive(false);
			Level_10_Startup.SetActive(false);
			Level_11_Startup.SetActive(false);
			Level_12_Startup.SetActive(false);
			Level_13_Startup.SetActive(false);
			Level_14_Startup.SetActive(false);
			Level_15_Startup.SetActive(false);
			Level_19_Startup.SetActive(false);
			Level_22_Startup.SetActive(false);

			Level_16_Elemental_Ice.SetActive(false);
			Level_21_Elemental_Fire.SetActive(false);
			Level_27_Elemental_Lightning.SetActive(false);
			Level_30_Elemental_Earth.SetActive(false);
			
			Survival_Startup.SetActive(false);
			
			NewEnemy.SetActive(false);

		}

	    /// <summary>
	    /// Starts with all panels off and the popup object itself inactive, so it stays hidden
	    /// until ShowScreen reactivates it.
	    /// </summary>
	    void Start () {
			HideAll();
			Hide();
	    }

	    void Update () {
			// Nothing moves unless ShowScreen or Close has started an animation.
			if (Animating)
			{
				if (showDelay > 0)
				{
					// Time.deltaTime is scaled by Time.timeScale, so this countdown and the
					// scaling below only advance while timeScale is above zero.
					showDelay -= Time.deltaTime;
				} else
				{
					if(Growing)
					{
						// Example: with scaleSpeed 4 and a delay of 0.5, the panel starts growing
						// after 0.5 seconds and reaches full size about 0.25 seconds later.
						scale += Time.deltaTime * scaleSpeed;
						if (scale >= 1)
						{
							scale = 1;
							Animating = false;
							// Only full-screen tips turn on the background, so only they freeze
							// the game once fully grown. With timeScale at 0 this Update also
							// stops advancing until Close or ShowScreen restores it.
							if (TutorialScreenBackground.gameObject.activeSelf)
							{
								Utils.gameState.Paused = true;
								Time.timeScale = 0;
							}
						}
					} else
					{
						scale -= Time.deltaTime * scaleSpeed;
						if (scale <= 0)
						{
							scale = 0;
							Animating = false;
							// Once fully shrunk, the whole popup is deactivated; the panel stays
							// active inside it until the next HideAll.
							Hide();
						}
					}
					// Applied on every frame after the delay, including the frame that clamps
					// scale to 0 or 1.
					AnimatingObject.transform.localScale = new Vector3(scale, scale, 1);
					if (TutorialScreenBackground.gameObject.activeSelf)
					{
						// Alpha is half the scale, so the background fades from clear to 0.5 in
						// step with the panel.
						TutorialScreenBackground.color = new Color(1, 1, 1, scale / 2);
					}
				}
			}
	    }
		
		/// <summary>
		/// Shows the tip at once, with no delay.
		/// </summary>
		public void ShowScreen(TutorialScreen ts)
		{
			ShowScreen(ts, 0);
		}
		
		/// <summary>
		/// Restarts the popup for the given tip even if another tip is showing or animating. The
		/// delay is in seconds of scaled time before the grow begins.
		/// </summary>
		public void ShowScreen(TutorialScreen ts,float delay)
		{
			Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.WindowOpen);
			
			CurrentTutorialScreen = ts;
			showDelay = delay;
			// Cleared so that a value with no case, such as None, leaves nothing to animate.
			AnimatingObject = null;
			HideAll();
			CloseButton_XL1.transform.localScale = new Vector3(1f,1f,1f);
			CloseButton_XL2.transform.localScale = new Vector3(1f,1f,1f);
			
			// True for full-screen tips; the cases that set it false are inline tips shown without
			// the background.
			bool animBg = true;
			
			switch(ts)
			{
				case TutorialScreen.Level_00_DeadEnd:
					AnimatingObject = Level_00_DeadEnd;
					animBg = false;
					break;
				case TutorialScreen.Level_01_Startup:
					AnimatingObject = Level_01_Startup;
					break;
				case TutorialScreen.Level_01_Digging:
					AnimatingObject = Level_01_Digging;
					animBg = false;
					break;
				case TutorialScreen.Level_01_Towers:
					AnimatingObject = Level_01_Towers;
					break;
				case TutorialScreen.Level_01_IceTower:
					AnimatingObject = Level_01_IceTower;
					animBg = false;
					break;
				case TutorialScreen.Level_01_FireTower:
					AnimatingObject = Level_01_FireTower;
					animBg = false;
					break;
				case TutorialScreen.Level_01_Enemies:
					AnimatingObject = Level_01_Enemies;
					animBg = false;
					break;
				case TutorialScreen.Level_01_Gold:
					AnimatingObject = Level_01_Gold;
					break;
				case TutorialScreen.Level_01_Map:
					AnimatingObject = Level_01_Map;
					break;
				case TutorialScreen.Level_01_AffordTower:
					AnimatingObject = Level_01_AffordTower;
					animBg = false;
					Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Notification);
					break;
				case TutorialScreen.Level_01A_RelicMode:
					AnimatingObject = Level_01A_RelicMode;
					break;
				case TutorialScreen.Level_01A_Relic:
					AnimatingObject = Level_01A_Relic;
					break;
				case TutorialScreen.Level_01_SpeedMode:
					AnimatingObject = Level_01_SpeedMode;
					break;
				case TutorialScreen.Level_02_Startup1:
					AnimatingObject = Level_02_Startup1;
					break;
				case TutorialScreen.Level_02_Startup2:
					AnimatingObject = Level_02_Startup2;
					break;
				case TutorialScreen.Level_02_GameSpeed:
					AnimatingObject = Level_02_GameSpeed;
					animBg = false;
					Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Notification);
					break;
				case TutorialScreen.Level_02_TowerCanUpgrade:
					AnimatingObject = Level_02_TowerCanUpgrade;
					animBg = false;
					Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Notification);
					break;
				case TutorialScreen.Level_03_Startup:
					AnimatingObject = Level_03_Startup;
					break;
				case TutorialScreen.Level_03_BuildIce:
					AnimatingObject = Level_03_BuildIce;
					animBg = false;
					break;
				case TutorialScreen.Level_03_BuildEarth:
					AnimatingObject = Level_03_BuildLightning;
					animBg = false;
					break;
				case TutorialScreen.Level_03_BuildRange:
					AnimatingObject = Level_03_BuildRange;
					animBg = false;
					break;
				case TutorialScreen.Level_03_SupportSummary:
					AnimatingObject = Level_03_SupportSummary;
					break;
				case TutorialScreen.Level_03_Crystal:
					AnimatingObject = Level_03_Crystal;
					break;
				case TutorialScreen.Level_04_Startup:
					AnimatingObject = Level_04_Startup;
					break;
				case TutorialScreen.Level_04_Power:
					AnimatingObject = Level_04_Power;
					break;
				case TutorialScreen.Level_05_Startup:
					AnimatingObject = Level_05_Startup;
					break;
				case TutorialScreen.Level_05_BuildTrap:
					AnimatingObject = Level_05_BuildTrap;
					animBg = false;
					break;
				case TutorialScreen.Level_05_TrapSummary:
					AnimatingObject = Level_05_TrapSummary;
					break;
				case TutorialScreen.Level_05_Diamond:
					AnimatingObject = Level_05_Diamond;
					break;
				case TutorialScreen.Level_05_FreeMissile:
					AnimatingObject = Level_05_FreeMissile;
					animBg = false;
					Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Notification);
					break;
				case TutorialScreen.Level_05_FreeFreeze:
					AnimatingObject = Level_05_FreeFreeze;
					animBg = false;
					Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Notification);
					break;
				case TutorialScreen.Level_05_FreeFireball:
					AnimatingObject = Level_05_FreeFireball;
					animBg = false;
					Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Notification);
					break;
				case TutorialScreen.Level_06_Startup:
					AnimatingObject = Level_06_Startup;
					break;
				case TutorialScreen.Level_07_Startup:
					AnimatingObject = Level_07_Startup;
					break;
				case TutorialScreen.Level_08_Startup:
					AnimatingObject = Level_08_Startup;
					break;
				case TutorialScreen.Level_09_Startup:
					AnimatingObject = Level_09_Startup;
					break;
				case TutorialScreen.Level_10_Startup:
					AnimatingObject = Level_10_Startup;
					break;
				case TutorialScreen.Level_11_Startup:
					AnimatingObject = Level_11_Startup;
					break;
				case TutorialScreen.Level_12_Startup:
					AnimatingObject = Level_12_Startup;
					break;
				case TutorialScreen.Level_13_Startup:
					AnimatingObject = Level_13_Startup;
					break;
				case TutorialScreen.Level_14_Startup:
					AnimatingObject = Level_14_Startup;
					break;
				case TutorialScreen.Level_15_Startup:
					AnimatingObject = Level_15_Startup;
					break;
				case TutorialScreen.Level_19_Startup:
					AnimatingObject = Level_19_Startup;
					break;
				case TutorialScreen.Level_22_Startup:
					AnimatingObject = Level_22_Startup;
					break;
					
				case TutorialScreen.Level_16_Elemental_Ice:
					AnimatingObject = Level_16_Elemental_Ice;
					break;
				case TutorialScreen.Level_21_Elemental_Fire:
					AnimatingObject = Level_21_Elemental_Fire;
					break;
				case TutorialScreen.Level_27_Elemental_Lightning:
					AnimatingObject = Level_27_Elemental_Lightning;
					break;
				case TutorialScreen.Level_30_Elemental_Earth:
					AnimatingObject = Level_30_Elemental_Earth;
					break;
				case TutorialScreen.Survival_Startup:
					AnimatingObject = Survival_Startup;
					break;
				case TutorialScreen.NewEnemy:
					// The card is shown, then filled from the enemy and level that the game state
					// recorded as newly seen.
					NewEnemyHeldCard.Show();
					NewEnemyHeldCard.Setup(0, Utils.gameState.NewlySeenEnemy, Utils.gameState.NewlySeenEnemyLevel, true);
					AnimatingObject = NewEnemy;
					break;
			}
			
			// Skipped when no case matched, so the popup object is not activated in that case.
			if (AnimatingObject != null)
			{
				if (animBg)
				{
					// The background starts fully transparent; Update raises its alpha as the
					// panel grows.
					TutorialScreenBackground.color = new Color(1, 1, 1, 0);
					TutorialScreenBackground.gameObject.SetActive(true);
					AnimatingObject.SetActive(true);
					// For full-screen tips the panel's parent is what gets activated and scaled,
					// so such a panel must have a parent; without one this line throws.
					AnimatingObject = AnimatingObject.transform.parent.gameObject;
					AnimatingObject.SetActive(true);
				} else
				{
					// Inline tips leave the game running.
					TutorialScreenBackground.gameObject.SetActive(false);
					AnimatingObject.SetActive(true);
				}
				// Pause and timeScale are cleared in case a full-screen tip had set them, so the new
				// panel can grow.
				Utils.gameState.Paused = false;
				Time.timeScale = 1;
				// Starts at zero size so the grow in Update begins from nothing.
				AnimatingObject.transform.localScale = new Vector3(0,0,1);
				scale = 0;
				scaleSpeed = 4f;
				Growing = true;
				Animating = true;
				// Reactivates the popup in case Start or Hide left it inactive.
				this.gameObject.SetActive(true);
			}
		}
		
		/// <summary>
		/// Unpauses first so that the shrink, which runs on scaled time, can proceed. If nothing is
		/// being shown, the popup is hidden at once.
		/// </summary>
		public void Close()
		{
			Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.WindowClose);
			
			Utils.gameState.Paused = false;
			Time.timeScale = 1;
			CurrentTutorialScreen = TutorialScreen.None;
			if (AnimatingObject != null)
			{
				scaleSpeed = 8f;	
				Growing = false;
				Animating = true;
				if (AnimatingObject.GetComponent<BounceScript>() != null)
				{
					// Any BounceScript on the scaled object is disabled before the shrink, so it
					// does not run during the close.
					AnimatingObject.GetComponent<BounceScript>().enabled = false;
				}
			} else
			{
				Hide();
			}
		}
		
		/// <summary>
		/// Deactivates the popup object, which also stops its Update until ShowScreen activates it
		/// again.
		/// </summary>
		public void Hide()
		{
			this.gameObject.SetActive(false);
		}
	}
}
