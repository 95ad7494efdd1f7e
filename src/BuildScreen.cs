/*
 * Drives a paged build popup with five pages, in the order of localiseKeys: three castles, a
 * jeweller and ad removal. ShowPage is the one place that rewrites the title, description, tower
 * count, checkbox and buy button for a page, and it also records the current page in index. Button
 * presses move between pages, toggle the in-game display flags, or buy and select items. Purchase,
 * ad and jeweller changes arrive as events that redraw the current page through Refresh. Hiding
 * the popup also saves player data.
 */
using UnityEngine;
using TMPro;

using System;
using I2.Loc;
using Dig.Common;

namespace Dig {
	public class BuildScreen : MonoBehaviour {

		// Unity Defines
		[SerializeField] private PopupDialog popupScript;
		[SerializeField] private MenuCastle castle;
		[SerializeField] private MenuCastle menuBackgroundCastle;

		[SerializeField] private Localize Title;
		[SerializeField] private Localize Description;

		[SerializeField] private GameObject RemoveAdsBadge;
		[SerializeField] private tk2dSlicedSprite BuyButton;
		[SerializeField] private tk2dButton BuyButtonScript;
		[SerializeField] private TextMeshPro BuyButtonLabel;
		[SerializeField] private TextMeshPro BuyButtonLabelBackup;

		[SerializeField] private TextMeshPro TowerCount;

		[SerializeField] private GameObject ShowInGameCheckBox;
		[SerializeField] private GameObject ShowInGameCheckSprite;

		[SerializeField] private tk2dSprite Sheep;
		[SerializeField] private ParticleSystem SheepEffect;
		[SerializeField] private tk2dSprite Jeweller;
		[SerializeField] private ParticleSystem JewellerEffect;
		[SerializeField] private ParticleSystem StarEffect;

		/// <summary>
		/// Current page, 0 to 4, matching localiseKeys; only ShowPage changes it.
		/// </summary>
		int index = 0;

		bool buyButtonEnabled = true;

		/// <summary>
		/// Term prefixes per page; ShowPage appends _Title and _Desc, and the array length sets the
		/// page count used for wrapping.
		/// </summary>
		string[] localiseKeys = new string[5];

		void Awake () {
			localiseKeys[0] = "Build/Castle_Default";
			localiseKeys[1] = "Build/Castle_Dwarf";
			localiseKeys[2] = "Build/Castle_Dark";
			localiseKeys[3] = "Build/Jeweller";
			localiseKeys[4] = "Build/RemoveAds";

			// Add Listeners
			foreach (GameObject listener in GameObject.FindGameObjectsWithTag("BuildButton")) {
				listener.GetComponent<tk2dButton>().ButtonPressedEvent += HandleButtonPressedEvent;
			}

			Utils.HasJewellerChanged += Utils_HasJewellerChanged;
			Utils.ShowAdsChanged += Utils_ShowAdsChanged;

		}

		/// <summary>
		/// Detaches from the static Utils events and the shop screen so they no longer call into
		/// this destroyed object.
		/// </summary>
		void OnDestroy() {
			Utils.ShowAdsChanged -= Utils_ShowAdsChanged;
			Utils.HasJewellerChanged -= Utils_HasJewellerChanged;
			Utils.shopScreen.IAPHandled -= shopScreen_IAPHandled;
		}

		void Start () {
			Utils.shopScreen.IAPHandled += shopScreen_IAPHandled;
			
			ShowPage (index);
			// Starts hidden without animation; Hide also saves player data at this point.
			Hide (false);
		}

		void Update () {

		}

		public void Show(bool animate) {
			ShowPage (index);
			popupScript.Show (animate);
		}

		/// <summary>
		/// Every hide saves player data, so toggled in-game flags are stored even without a
		/// purchase.
		/// </summary>
		public void Hide(bool animate) {
			popupScript.Hide (animate);

			// save progress
			Utils.Save ();
		}

		void HandleButtonPressedEvent(tk2dButton source) {

			switch (source.name) {

			case "Build_Close": 
				Hide (true);
				break;

			case "Build_Next":
				Utils.gameAudioManager.PlayMenuSound (GameAudioManager.MenuSoundEffect.Button);
				ShowPage (index + 1);
				break;

			case "Build_Prev":
				Utils.gameAudioManager.PlayMenuSound (GameAudioManager.MenuSoundEffect.Button);
				ShowPage (index - 1);
				break;

			case "ShowInGameCheckBox":
				Utils.gameAudioManager.PlayMenuSound (GameAudioManager.MenuSoundEffect.ButtonSmall);

				// The checkbox acts only on the jeweller and remove-ads pages, flipping the
				// matching player flag and mirroring it on the check sprite.
				if (index == 3) {
					Utils.playerData.ShowJewellerInGame = !Utils.playerData.ShowJewellerInGame;
					ShowInGameCheckSprite.gameObject.SetActive(Utils.playerData.ShowJewellerInGame);

					Utils.LogEvent("Build Graphic Toggled - Jeweller", "Turned On", Utils.playerData.ShowJewellerInGame ? "1" : "0", true, true);
				} else if (index == 4) {
					Utils.playerData.ShowRemoveAdsInGame = !Utils.playerData.ShowRemoveAdsInGame;
					ShowInGameCheckSprite.gameObject.SetActive(Utils.playerData.ShowRemoveAdsInGame);

					Utils.LogEvent("Build Graphic Toggled - Remove Ads", "Turned On", Utils.playerData.ShowRemoveAdsInGame ? "1" : "0", true, true);
				}
				break;

			case "Build_Buy":
				HandleBuyButton ();
				break;
			}
		}

		void HandleBuyButton() {
			
			Utils.gameAudioManager.PlayMenuSound (GameAudioManager.MenuSoundEffect.Button);

			// The default castle needs no purchase and is selected at once; castles 1 and 2 are
			// selected if owned, otherwise a purchase starts. The jeweller and remove-ads pages
			// only start a purchase when not yet owned, and the page is redrawn later by the
			// purchase and change events.
			switch (index) {
			case 0:
				Utils.SetSelectedCastle(0);

				StarEffect.gameObject.SetActive(true);
				StarEffect.Play();
				Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Upgrade);

				// Redraws the page so the buy button now shows this castle as active.
				Refresh(true, false);
				break;
			case 1:
				if (Utils.HasCastle1) {
					Utils.SetSelectedCastle(1);

					StarEffect.gameObject.SetActive(true);
					StarEffect.Play();
					Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Upgrade);

					Refresh(true, false);
				} else {
					Utils.PurchaseLicense("Build", "com.selrivik.castle1");
				}
				break;
			case 2:
				if (Utils.HasCastle2) {
					Utils.SetSelectedCastle(2);

					StarEffect.gameObject.SetActive(true);
					StarEffect.Play();
					Utils.gameAudioManager.PlayMenuSound(GameAudioManager.MenuSoundEffect.Upgrade);

					Refresh(true, false);
				} else {
					Utils.PurchaseLicense("Build", "com.selrivik.castle2");
				}
				break;
			case 3:
				if (!Utils.HasJeweller) {
					Utils.PurchaseLicense("Build", "com.selrivik.jeweller");
				}
				break;
			case 4:
				if (Utils.ShowAds) {
					Utils.PurchaseLicense("Build", "com.selrivik.removeads");
				}
				break;
			}
		}

		void Refresh(bool description, bool castle) {
			if (description) {
				ShowPage (index);
			}
		}

		void ShowPage(int newIndex) {


			// Rotate to the start and end of the pages
			if (newIndex < 0) {
				newIndex = localiseKeys.Length - 1;
			} else if (newIndex >= localiseKeys.Length) {
				newIndex = 0;
			}

			// Update Text
			Title.SetTerm(localiseKeys[newIndex] + "_Title");
			Description.SetTerm(localiseKeys[newIndex] + "_Desc");

			switch (newIndex) {
			case 0:
				// Update UI

				RemoveAdsBadge.SetActive(false);

				TowerCount.gameObject.SetActive(true);
				// Fills the tower-count placeholder with this castle's count.
				TowerCount.text = LocalizationManager.GetTermTranslation("Label/CastleTowerCount").Replace("[X]", "10");

				ShowInGameCheckBox.SetActive(false);

				SetupBuyButtonAsActive(Utils.GetSelectedCastle() == 0);
				break;
			case 1:
				RemoveAdsBadge.SetActive(Utils.ShowAds);

				TowerCount.gameObject.SetActive(true);
				TowerCount.text = LocalizationManager.GetTermTranslation("Label/CastleTowerCount").Replace("[X]", "8");

				ShowInGameCheckBox.SetActive(false);

				if (Utils.HasCastle1) {
					SetupBuyButtonAsActive(Utils.GetSelectedCastle() == 1);
				} else {
					SetupBuyButtonAsPrice("com.selrivik.castle1");
				}
				break;
			case 2:
				RemoveAdsBadge.SetActive(Utils.ShowAds);

				TowerCount.gameObject.SetActive(true);
				TowerCount.text = LocalizationManager.GetTermTranslation("Label/CastleTowerCount").Replace("[X]", "7");

				ShowInGameCheckBox.SetActive(false);

				if (Utils.HasCastle2) {
					SetupBuyButtonAsActive(Utils.GetSelectedCastle() == 2);
				} else {
					SetupBuyButtonAsPrice("com.selrivik.castle2");
				}
				break;
			case 3:
				RemoveAdsBadge.SetActive(Utils.ShowAds);

				TowerCount.gameObject.SetActive(false);

				// The in-game checkbox appears only once the jeweller is owned.
				ShowInGameCheckBox.SetActive(Utils.HasJeweller);
				ShowInGameCheckSprite.SetActive(Utils.playerData.ShowJewellerInGame);

				if (Utils.HasJeweller) {
					SetupBuyButtonAsPurchased();
				} else {
					SetupBuyButtonAsPrice("com.selrivik.jeweller");
				}
				break;
			case 4:
				RemoveAdsBadge.SetActive(false);

				TowerCount.gameObject.SetActive(false);

				// Here ownership means ads are turned off, so the checkbox and the Purchased state
				// appear only when Utils.ShowAds is false.
				ShowInGameCheckBox.SetActive(!Utils.ShowAds);
				ShowInGameCheckSprite.SetActive(Utils.playerData.ShowRemoveAdsInGame);

				if (!Utils.ShowAds) {
					SetupBuyButtonAsPurchased();
				} else {
					SetupBuyButtonAsPrice("com.selrivik.removeads");
				}
				break;
			}

			// Compares against the old index before it is overwritten, so only a real page change
			// animates the castle; Refresh on the same page redraws without animation.
			UpdateGraphic (newIndex, index != newIndex);

			index = newIndex;
		}

		
		/// <summary>
		/// The parameter shadows the index field, so this switch uses the page passed in.
		/// </summary>
		void UpdateGraphic (int index, bool animate) {
			
			// Change the castle display
			Jeweller.gameObject.SetActive (false);
			Sheep.gameObject.SetActive (false);

			// Both extra sprites are hidden first, then only the one for this page is turned back
			// on; castle pages show the castle model instead.
			switch (index) {
			case 0:
				castle.Show ();
				castle.SetupCastle (0, animate);
				break;
			case 1:
				castle.Show ();
				castle.SetupCastle (1, animate);
				break;
			case 2:
				castle.Show ();
				castle.SetupCastle (2, animate);
				break;
			case 3:
				castle.Hide ();

				Jeweller.gameObject.SetActive (true);
				JewellerEffect.gameObject.SetActive (true);
				JewellerEffect.Play();
				break;
			case 4:
				castle.Hide ();

				Sheep.gameObject.SetActive (true);
				SheepEffect.gameObject.SetActive (true);
				SheepEffect.Play ();
				break;
			}
		}

		/// <summary>
		/// For owned castles, the selected one gets a grey, disabled Active button and the others a
		/// green Select button.
		/// </summary>
		void SetupBuyButtonAsActive(bool active) {
			if (active) {
				BuyButtonLabel.text = LocalizationManager.GetTermTranslation("Label/Active");
				BuyButton.SetSprite ("Menu_Button_Grey");
				BuyButtonScript.enabled = false;
			} else {
				BuyButtonLabel.text = LocalizationManager.GetTermTranslation("Label/Select");
				BuyButton.SetSprite ("Menu_Button_Green");
				BuyButtonScript.enabled = true;
			}
			BuyButtonLabel.gameObject.SetActive (true);
			BuyButtonLabelBackup.gameObject.SetActive (false); 
		}

		/// <summary>
		/// Unlike the other two setups, this does not itself set which of the two price labels is
		/// visible.
		/// </summary>
		void SetupBuyButtonAsPrice(string IAP) {
			Utils.SetLocalisedPrice (BuyButtonLabel, BuyButtonLabelBackup, IAP);
			BuyButton.SetSprite ("Menu_Button_Green");
			BuyButtonScript.enabled = true;
		}

		/// <summary>
		/// Owned one-off purchases get a grey, disabled Purchased button.
		/// </summary>
		void SetupBuyButtonAsPurchased() {
			BuyButtonLabel.text = LocalizationManager.GetTermTranslation("Shop/Purchased");
			BuyButton.SetSprite ("Menu_Button_Grey");
			BuyButtonScript.enabled = false;
			BuyButtonLabel.gameObject.SetActive (true);
			BuyButtonLabelBackup.gameObject.SetActive (false); 
		}

		// Event Handlers

		void Utils_ShowAdsChanged (bool showAds) {
			Refresh(true, false);
		}

		void Utils_HasJewellerChanged (object sender, EventArgs e) {
			Refresh(true, false);
		}

		void shopScreen_IAPHandled () {
			Refresh(true, false);
		}

		/// <summary>
		/// Returns true when the open popup took the back press by closing itself; false lets the
		/// caller handle it.
		/// </summary>
		public bool HandleBackButton() {
			if (popupScript.IsActive()) {
				Hide (true);
				return true;
			}
			return false;
		}

	}
}
