/*
 * Checks the rules the jobs rest on: stars from towers left and when Replay is offered, castle
 * purchase and selection, price labels, what counts as a tap, and scroll limits in the help list.
 * Like the job tests, each drives the scene host with script lines and reads back the scene, the
 * log and Utils.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Dig.Common;

namespace Dig.Tests {
	/// <summary>
	/// The rules the jobs rest on.
	/// </summary>
	public class RuleTests : GameTest {

		[Fact]
		public void StarsFollowTheTowersLeftAndReplayIsHeldBackOnChapterEnds() {
			VictoryScreen victory = Get<VictoryScreen>();
			// On level 14, 10 towers left give 3 stars, 5 give 2 and 4 give 1; the stars are
			// zeroed after each pass so the next pass starts from none.
			foreach ((int towers, int stars) in new[] { (10, 3), (5, 2), (4, 1) }) {
				Run("level 14", "set gameState.TowersRemaining " + towers, "call VictoryScreen Show false");
				Assert.Equal(stars, Utils.playerSave.LevelData[14].Stars);
				Utils.playerSave.LevelData[14].Stars = 0;
			}
			Assert.True(victory.ReplayButton.activeSelf);
			Assert.Equal("Replay the level to keep more towers for more stars.", Text(victory, "Tip"));

			// At the chapter ends 15, 30, 45 and 60, five towers left hide Replay, while all 10 on
			// level 15 bring it back with the well-done tip and 3 stars.
			foreach (int chapterEnd in new[] { 15, 30, 45, 60 }) {
				Run("level " + chapterEnd, "set gameState.TowersRemaining 5", "call VictoryScreen Show false");
				Assert.False(victory.ReplayButton.activeSelf);
				Assert.Equal("On to the next level!", Text(victory, "Tip"));
			}
			Run("level 15", "set gameState.TowersRemaining 10", "call VictoryScreen Show false");
			Assert.True(victory.ReplayButton.activeSelf);
			Assert.Equal("Every tower still stands. Well done!", Text(victory, "Tip"));
			Assert.Equal(3, Utils.playerSave.LevelData[15].Stars);
		}

		[Fact]
		public void SelectedCastleCannotBeBoughtAgainAndAPaidPurchaseOwnsIt() {
			BuildScreen screen = Get<BuildScreen>();
			tk2dButton buy = Child(screen, "Build_Buy").GetComponent<tk2dButton>();
			// The selected castle's button is grey and disabled, so a tap plays no Upgrade sound.
			Run("call BuildScreen Show false");
			Assert.Equal("Menu_Button_Grey", Sprite(buy));
			Assert.False(buy.enabled);
			Run("tap Build_Buy");
			Assert.DoesNotContain("sound: Upgrade", Log);

			// Paying for Castle1 owns it and turns ads off, so the badge hides and RefreshAd
			// requests no banner.
			AppStore.PaidAnswer = true;
			Run("tap Build_Next", "tap Build_Buy");
			Assert.True(Utils.HasCastle1);
			Assert.False(Utils.ShowAds);
			Assert.False(Child(screen, "RemoveAdsBadge").activeSelf);
			Assert.Equal("Select", Text(screen, "BuyButtonLabel"));
			Assert.Equal("Menu_Button_Green", Sprite(buy));
			Utils.RefreshAd();
			Assert.Equal(0, AdNetwork.BannerRequests);

			Run("tap Build_Buy");
			Assert.Equal(1, Utils.GetSelectedCastle());
			Assert.Equal("Active", Text(screen, "BuyButtonLabel"));
			Assert.Contains("sound: Upgrade", Log);
			Run("tap Build_Prev");
			Assert.Equal("Select", Text(screen, "BuyButtonLabel"));
			// Castle1 is Dwarf Hall, whose page shows 8 towers in the build test, matching level
			// 2's maximum of 8 once it is selected.
			Assert.Equal(8, LevelDefinitions.GetLevel(2).TowersRemainingMax);
		}

		[Fact]
		public void PriceShowsWhereTheStoreGivesOneAndTheBackupLabelElsewhere() {
			BuildScreen screen = Get<BuildScreen>();
			// Only Castle2 gets a price: the first Next reaches Castle1 and shows the backup
			// label, the second reaches Castle2 and shows 1,99 €.
			AppStore.LocalisedPrices[Utils.Castle2] = "1,99 €";
			Run("call BuildScreen Show false", "tap Build_Next");
			Assert.True(Child(screen, "BuyButtonLabelBackup").activeSelf);
			Assert.False(Child(screen, "BuyButtonLabel").activeSelf);
			Run("tap Build_Next");
			Assert.Equal("1,99 €", Text(screen, "BuyButtonLabel"));
			Assert.True(Child(screen, "BuyButtonLabel").activeSelf);
			Assert.False(Child(screen, "BuyButtonLabelBackup").activeSelf);
		}

		[Fact]
		public void DragsAndLongPressesAreNotTaps() {
			HelpMenu help = Get<HelpMenu>();
			// Clicking a card twice closes it again, with the WindowClose sound; neither the
			// 40-unit drag nor the 0.6 s hold selects it, and on the banner only the tap with 10
			// opens the page.
			Run("call HelpMenu Show false", "tap Help_Items", "click HelpCard_2", "click HelpCard_2");
			HelpCardScript card = ActiveChildren<HelpCardScript>(help.HelpCardParent)[2];
			Assert.Contains("sound: WindowClose", Log);
			Run("drag 40");
			Assert.False(card.Selected);

			// The collider's centre in world space is the same sum the Physics raycast tests, so
			// the press lands on the card.
			Vector3 point = card.transform.position + card.GetComponent<BoxCollider>().center;
			Engine.SetMouse(true, point);
			Host.Wait(0.6f);
			Engine.SetMouse(false, point);
			Host.Frame();
			Assert.False(card.Selected);

			Run("call AdDefault Show", "tap Banner_01 20", "tap Banner_01 -20");
			Assert.DoesNotContain("open url", Log);
			Run("tap Banner_01 10");
			Assert.Contains("open url: https://www.facebook.com/ExampleStudioPage", Log);
		}

		[Fact]
		public void ScrollStaysInRangeAndBringsAnExpandedCardIntoView() {
			HelpMenu help = Get<HelpMenu>();
			// Four traps take 4·80 = 320, within the 325-unit view, so there is nothing to scroll;
			// twelve towers allow at most 12·80 − 325 = 635, and -2000 clamps back to 0.
			Run("call HelpMenu Show false", "tap Help_Traps", "drag 100");
			Assert.Equal(0, help.HelpCardParent.localPosition.y);
			Run("tap Help_Back", "tap Help_Towers", "drag 1000");
			Assert.Equal(12 * 80 - 325, help.HelpCardParent.localPosition.y);
			Run("drag -2000");
			Assert.Equal(0, help.HelpCardParent.localPosition.y);

			// The last card, expanded from the top of the list, ends up with its bottom at the view's
			Run("click HelpCard_11", "wait 0.5");
			HelpCardScript last = ActiveChildren<HelpCardScript>(help.HelpCardParent).Last();
			// Card 11's top is at -880, so scrolling to its bottom gives 880 + ExpandedHeight −
			// 325.
			Assert.Equal(-11 * 80 - last.ExpandedHeight + 325, -help.HelpCardParent.localPosition.y);
			// A card whose top is above the view, expanded, is scrolled to its top
			Run("drag -300");
			// Dragging -300 leaves 575, so the scroll before was 875 and ExpandedHeight is 875 +
			// 325 − 880 = 320; card 7's top at 560 lies above 575, so expanding it scrolls to 560
			// = 7·80.
			Assert.Equal(875 - 300, help.HelpCardParent.localPosition.y);
			Run("click HelpCard_7", "wait 0.5");
			Assert.Equal(7 * 80, help.HelpCardParent.localPosition.y);
		}
	}
}
