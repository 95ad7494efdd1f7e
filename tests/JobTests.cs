/*
 * Each test drives one game job through the scene host's script lines (call, tap, click, drag,
 * wait, set, level, key) and then checks scene objects, the captured log or the reloaded save.
 * Time moves only where a test asks for it, through wait lines or Host.Frame, so each check reads
 * the state at a known moment. Purchases succeed or fail by AppStore.PaidAnswer, which must be set
 * before the tap it should affect. Log lines prefixed store:, event:, sound: and open url: record
 * what the game sent out.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using I2.Loc;
using Xunit;
using Dig.Common;

namespace Dig.Tests {
	/// <summary>
	/// One test a job, through the scene host.
	/// </summary>
	public class JobTests : GameTest {

		/// <summary>
		/// The victory is saved before Show, so the cards read it: the first card is complete at
		/// 1/1 with its tick, the third stands at 3/30 without one, and the last card hides its
		/// divider.
		/// </summary>
		[Fact]
		public void AchievementsShowACardEachRefreshedFromTheSave() {
			AchievementsScreen screen = Get<AchievementsScreen>();
			Utils.playerSave.SaveNormalModeVictory(1, 3, true, 0, 0);
			Run("call AchievementsScreen Show true");
			AchievementCardScript[] cards = ActiveChildren<AchievementCardScript>(screen.AchievementCardParent);
			// The card below the visible part waits for the popup to finish growing
			Assert.Equal(4, cards.Length);
			Run("wait 0.5");
			cards = ActiveChildren<AchievementCardScript>(screen.AchievementCardParent);
			// Cards are 90 apart: card i sits at -90·i, so the fifth is at -360.
			Assert.Equal(new float[] { 0, -90, -180, -270, -360 }, cards.Select(card => card.transform.localPosition.y));
			Assert.Equal("First Victory", Text(cards[0], "Title"));
			Assert.Equal("1/1", Text(cards[0], "ProgressLabel"));
			Assert.True(Child(cards[0], "CompletedTick").activeSelf);
			Assert.Equal("3/30", Text(cards[2], "ProgressLabel"));
			Assert.False(Child(cards[2], "CompletedTick").activeSelf);
			Assert.False(Child(cards[4], "Divider").activeSelf);

			Run("tap Achievements_Close", "wait 0.5");
			Assert.False(screen.gameObject.activeSelf);
			Run("call AchievementsScreen Show false");
			// Back reports true while the screen is open and starts the close, which still needs
			// the 0.5 s wait; once closed it reports false.
			Assert.True(screen.HandleBackButton());
			Run("wait 0.5");
			Assert.False(screen.gameObject.activeSelf);
			Assert.False(screen.HandleBackButton());
		}

		/// <summary>
		/// Opens on the selected castle, Stone Keep, whose button reads Active; pages are then
		/// turned, bought with and without payment, toggled, and checked again after a reload.
		/// </summary>
		[Fact]
		public void BuildScreenTurnsPagesBuysAndSavesOnClose() {
			BuildScreen screen = Get<BuildScreen>();
			tk2dButton buy = Child(screen, "Build_Buy").GetComponent<tk2dButton>();
			Run("call BuildScreen Show true", "wait 0.5");
			Assert.Equal("Stone Keep", Text(screen, "Title"));
			Assert.Equal("10 towers", Text(screen, "TowerCount"));
			Assert.Equal("Active", Text(screen, "BuyButtonLabel"));
			Assert.Equal("Menu_Castle_00", Sprite(Child(screen, "CastleSprite").transform));

			// The page before Stone Keep is Remove Ads, which hides the tower count and shows the
			// sheep.
			Run("tap Build_Prev");
			Assert.Equal("Remove Ads", Text(screen, "Title"));
			Assert.False(Child(screen, "TowerCount").activeSelf);
			Assert.True(Child(screen, "Sheep").activeSelf);
			// Two steps from Remove Ads: Stone Keep, then Dwarf Hall.
			Run("tap Build_Next", "tap Build_Next");
			Assert.Equal("Dwarf Hall", Text(screen, "Title"));
			Assert.Equal("8 towers", Text(screen, "TowerCount"));
			Assert.True(Child(screen, "RemoveAdsBadge").activeSelf);

			// An unpaid answer logs the purchase but leaves Castle1 unowned, and the backup label
			// replaces the price label.
			Run("tap Build_Buy");
			Assert.Contains("store: purchase com.selrivik.castle1 unpaid", Log);
			Assert.False(Utils.HasCastle1);
			Assert.True(Child(screen, "BuyButtonLabelBackup").activeSelf);
			Assert.False(Child(screen, "BuyButtonLabel").activeSelf);

			Run("tap Build_Next", "tap Build_Next");
			Assert.Equal("The Jeweller", Text(screen, "Title"));
			Assert.False(Child(screen, "ShowInGameCheckBox").activeSelf);
			// From here purchases are paid, so the Jeweller is bought: its box shows ticked, the
			// label reads Purchased and the buy button is disabled.
			AppStore.PaidAnswer = true;
			Run("tap Build_Buy");
			Assert.True(Child(screen, "ShowInGameCheckSprite").activeInHierarchy);
			Assert.Equal("Purchased", Text(screen, "BuyButtonLabel"));
			Assert.False(buy.enabled);
			Run("tap ShowInGameCheckBox");
			Assert.False(Child(screen, "ShowInGameCheckSprite").activeSelf);
			Assert.Contains("event: Build Graphic Toggled - Jeweller / Turned On / 0", Log);
			// The page after the Jeweller has its own box, which controls ShowRemoveAdsInGame.
			Run("tap Build_Next", "tap ShowInGameCheckBox");
			Assert.False(Utils.playerData.ShowRemoveAdsInGame);

			Run("tap Build_Close", "wait 0.5");
			Assert.False(screen.gameObject.activeSelf);
			// Utils.Load re-reads after the close, so the three asserts check what the close
			// stored.
			Utils.Load();
			Assert.True(Utils.HasJeweller);
			Assert.False(Utils.playerData.ShowJewellerInGame);
			Assert.False(Utils.playerData.ShowRemoveAdsInGame);
		}

		[Fact]
		public void EncyclopediaOpensEachPageAndExpandsCards() {
			HelpMenu help = Get<HelpMenu>();
			Run("call HelpMenu Show true", "wait 0.5");
			Assert.Equal("Encyclopedia", Text(help, "HeaderTitle"));
			// Each tuple holds the button suffix, the header it shows and its number of cards.
			var pages = new[] { ("Towers", "Defense Towers", 12), ("Traps", "Traps", 4), ("Enemies", "Enemies", 31), ("Support", "Support Towers", 4), ("Resources", "Resources", 9), ("Items", "Items", 5) };
			foreach ((string page, string header, int count) in pages) {
				Run("tap Help_" + page);
				Assert.Equal(header, Text(help, "HeaderTitle"));
				Assert.Equal(count, ActiveChildren<HelpCardScript>(help.HelpCardParent).Length);
				Assert.False(help.HelpMainMenuParent.activeSelf);
				Run("tap Help_Back");
				Assert.True(help.HelpMainMenuParent.activeSelf);
				Assert.False(help.HelpCardParent.gameObject.activeSelf);
			}

			// HelpCard_1 is the second card. Collapsed cards are 80 apart, so card 2 sits at -160;
			// with card 1 expanded it moves down to -80 minus ExpandedHeight.
			Run("tap Help_Towers", "click HelpCard_1", "wait 0.5");
			HelpCardScript[] cards = ActiveChildren<HelpCardScript>(help.HelpCardParent);
			Assert.True(cards[1].Selected);
			Assert.Equal(cards[1].ExpandedHeight, cards[1].Height);
			Assert.Equal("Freezes enemies for a moment.", Text(cards[1], "Description"));
			Assert.Equal("140", Text(cards[1], "Cost2"));
			Assert.Equal(-80 - cards[1].ExpandedHeight, cards[2].transform.localPosition.y);
			// Clicking the same card again collapses it and card 2 returns to -2·80.
			Run("click HelpCard_1", "wait 0.5");
			Assert.False(cards[1].Selected);
			Assert.Equal(-160, cards[2].transform.localPosition.y);

			// The first back leaves the card page for the main menu; the second closes the menu
			// after 0.5 s.
			Assert.True(help.HandleBackButton());
			Assert.True(help.HelpMainMenuParent.activeSelf);
			Assert.True(help.HandleBackButton());
			Run("wait 0.5");
			Assert.False(help.gameObject.activeSelf);

			// ShowEnemyHelp opens straight on the Enemies page with the card for the newly seen
			// enemy selected; Ghost at level 2 is card 23 of the 31.
			Run("set gameState.NewlySeenEnemy Ghost", "set gameState.NewlySeenEnemyLevel 2", "call HelpMenu ShowEnemyHelp", "wait 0.5");
			Assert.True(help.gameObject.activeSelf);
			Assert.Equal("Enemies", Text(help, "HeaderTitle"));
			HelpCardScript ghost = ActiveChildren<HelpCardScript>(help.HelpCardParent).Single(card => card.Selected);
			Assert.Equal((Utils.EnemyType.Ghost, 2, 23), (ghost.EnemyType, ghost.EnemyLevel, ghost.Index));
		}

		[Fact]
		public void TutorialTipsGrowPauseAndClose() {
			TutorialPopup tutorial = Get<TutorialPopup>();
			Transform panels = tutorial.Level_01_Startup.transform.parent;
			// The tip grows: at 0.1 s its panel is between 0.2 and 0.6 scale and the game still
			// runs; by 0.3 s it is full size, paused, timeScale 0 and the background at half
			// alpha.
			Run("call TutorialPopup ShowScreen Level_01_Startup", "wait 0.1");
			Assert.InRange(panels.localScale.x, 0.2f, 0.6f);
			Assert.False(Utils.gameState.Paused);
			Run("wait 0.2");
			Assert.Equal(1, panels.localScale.x);
			Assert.True(Utils.gameState.Paused);
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(0.5f, Child(tutorial, "TutorialScreenBackground").GetComponent<tk2dSlicedSprite>().color.a);
			Run("call TutorialPopup ShowScreen Level_01_Towers", "wait 0.5");
			Assert.Equal(1, tutorial.Level_01_Towers.transform.parent.localScale.x);
			Assert.True(Utils.gameState.Paused);

			// AffordTower does not pause: time runs at 1, the earlier panel and the background are
			// hidden and the notification sound plays.
			Run("call TutorialPopup ShowScreen Level_01_AffordTower", "wait 0.5");
			Assert.False(Utils.gameState.Paused);
			Assert.Equal(1, Time.timeScale);
			Assert.False(tutorial.Level_01_Startup.activeSelf);
			Assert.False(Child(tutorial, "TutorialScreenBackground").activeSelf);
			Assert.Equal(1, tutorial.Level_01_AffordTower.transform.localScale.x);
			Assert.Contains("sound: Notification", Log);

			// Close stops the bounce at once, while the popup stays active at 0.05 s and is gone
			// by 0.25 s.
			Run("call TutorialPopup Close");
			Assert.False(tutorial.Level_01_AffordTower.GetComponent<BounceScript>().enabled);
			Run("wait 0.05");
			Assert.True(tutorial.gameObject.activeSelf);
			Run("wait 0.2");
			Assert.False(tutorial.gameObject.activeSelf);

			// The NewEnemy screen fills its held card from NewlySeenEnemy and its level: Splitter
			// at level 3 gives the title Splitter and the icon Help_Enemy_Splitter_3.
			Run("set gameState.NewlySeenEnemy Splitter", "set gameState.NewlySeenEnemyLevel 3", "call TutorialPopup ShowScreen NewEnemy", "wait 0.5");
			Assert.True(tutorial.NewEnemy.activeInHierarchy);
			Assert.Equal("Splitter", Text(tutorial.NewEnemyHeldCard, "Title"));
			Assert.Equal("Help_Enemy_Splitter_3", Sprite(Child(tutorial.NewEnemyHeldCard, "Icon").transform));
			Assert.True(tutorial.NewEnemyHeldCard.Selected);
		}

		[Fact]
		public void VictoryRatesRevealsInOrderCountsDiamondsAndSaves() {
			VictoryScreen victory = Get<VictoryScreen>();
			// Seven towers left on level 5 earn the two stars checked after the reload, so Star3
			// must never appear.
			Run("level 5", "set gameState.TowersRemaining 7", "set gameState.DiamondsMined 40", "set gameState.MapCollected true", "call VictoryScreen Show true");
			string[] reveal = { "Star1", "Star2", "Star3", "Map", "Relic" };
			int[] shownAt = new int[reveal.Length];
			// Frames are stepped one by one and the first frame each reveal object turns active is
			// kept; 0 means it never did.
			for (int frame = 1; frame <= 300; frame++) {
				Host.Frame();
				for (int i = 0; i < reveal.Length; i++) {
					if (shownAt[i] == 0 && Child(victory, reveal[i]).activeSelf) {
						shownAt[i] = frame;
					}
				}
			}
			Assert.Equal(1, victory.ShieldParent.transform.localScale.x);
			Assert.True(0 < shownAt[0] && shownAt[0] < shownAt[1] && shownAt[1] < shownAt[3]);
			// Recorded frames start at 1, so the sum is 0 only when neither Star3 nor the Relic
			// ever showed.
			Assert.Equal(0, shownAt[2] + shownAt[4]);
			Assert.Equal("40", Text(victory, "DiamondLabel"));
			Assert.Equal("Replay the level to keep more towers for more stars.", Text(victory, "Tip"));
			Utils.Load();
			Assert.Equal(2, Utils.playerSave.LevelData[5].Stars);
			Assert.True(Utils.playerSave.LevelData[5].MapCollected);
		}

		[Fact]
		public void DefaultBannerRotatesOpensAndStops() {
			AdDefault ad = Get<AdDefault>();
			// Banner_01 is still up at 14.9 s and gone by 15.1 s, when Banner_02 shows and one
			// banner request is made; after Hide true, 30 s later only the blank banner shows and
			// no further request was made.
			Run("call AdDefault Show", "wait 14.9");
			Assert.True(Child(ad, "Banner_01").activeSelf);
			Assert.Equal(0, AdNetwork.BannerRequests);
			Run("wait 0.2");
			Assert.False(Child(ad, "Banner_01").activeSelf);
			Assert.True(Child(ad, "Banner_02").activeSelf);
			Assert.Equal(1, AdNetwork.BannerRequests);
			Run("tap Banner_02");
			Assert.Contains("open url: https://www.studio.example/shop/", Log);
			Run("call AdDefault Hide true", "wait 30");
			Assert.True(Child(ad, "Banner_Blank").activeSelf);
			Assert.False(Child(ad, "Banner_01").activeSelf || Child(ad, "Banner_02").activeSelf);
			Assert.Equal(1, AdNetwork.BannerRequests);
		}

		[Fact]
		public void BlurAnimatesOverASecondOrSetsAtOnce() {
			BlurOptimized blur = Get<BlurOptimized>();
			// Show true animates the blur up to 10 over about a second, so halfway it lies between
			// 6 and 7; Hide true animates down to 3 the same way, while false sets either value at
			// once.
			Run("call BlurController ShowBlur true", "wait 0.5");
			Assert.InRange(blur.blurSize, 6f, 7f);
			Run("wait 0.55");
			Assert.Equal(10, blur.blurSize);
			Run("call BlurController HideBlur true", "wait 1.05");
			Assert.Equal(3, blur.blurSize);
			Run("call BlurController ShowBlur false");
			Assert.Equal(10, blur.blurSize);
			Run("call BlurController HideBlur false");
			Assert.Equal(3, blur.blurSize);
		}

		[Fact]
		public void WeatherChangesChapterAndCloudsDrift() {
			WeatherScript weather = Get<WeatherScript>();
			// Chapter 3 starts snow and stops embers; the new art (-03) goes into Sky1 and
			// SpriteList1 while the old (-01) in Sky2 and SpriteList2 fades out. At 0.33 s the old
			// layer is near half alpha and the castle between white and the chapter tint; by 0.83
			// s the old layers are inactive and the castle carries the tint.
			Run("call WeatherScript ChangeWeather true 3");
			Assert.True(weather.Weather_Snow.isPlaying && weather.Weather_Snow.gameObject.activeSelf);
			Assert.False(weather.Weather_Ember.isPlaying);
			Assert.Equal("Background_Sky-03", Sprite(weather.Sky1));
			Assert.Equal("Background_Sky-01", Sprite(weather.Sky2));
			Assert.Equal("Scenery_Hills-03", Sprite(weather.SpriteList1[0]));
			Assert.Equal("Scenery_Hills-01", Sprite(weather.SpriteList2[0]));
			Run("wait 0.33");
			Assert.InRange(weather.SpriteList2[0].color.a, 0.4f, 0.6f);
			Assert.True(weather.CastleSprites[0].color.r < 1 && weather.CastleSprites[0].color.r > Utils.GetChapterTint(3).r);
			Run("wait 0.5");
			Assert.False(weather.SpriteList2[0].gameObject.activeSelf || weather.Sky2.gameObject.activeSelf);
			Assert.Equal(Utils.GetChapterTint(3), weather.CastleSprites[1].color);

			// A cloud group put at x 798 is found near -797 a second later (checked to one
			// decimal), so it has wrapped to the far side.
			weather.CloudGroup1.localPosition = new Vector3(798, 0, 0);
			Run("wait 1");
			Assert.Equal(-797, weather.CloudGroup1.localPosition.x, 1);
		}

		[Fact]
		public void ItemBarButtonShowsCostStateAndCooldown() {
			ItemBarButton item = Get<ItemBarButton>();
			// Before MakeFree the item costs 5 and shows the grey missile; free, it costs 0 and
			// shows the coloured one.
			Assert.Equal("5", item.CostLabel.text);
			Assert.Equal("Interface_Items_Missile_Grey", Sprite(item.IconSprite));
			item.MakeFree(true);
			Assert.Equal("0", item.CostLabelOutline.text);
			Assert.Equal("Interface_Items_Missile", Sprite(item.IconSprite));
			Run("set ItemBarButton.Selected true");
			Assert.True(item.CanUse);
			Assert.Equal("Interface_Items_Tick", Sprite(item.IconSprite));
			Assert.Equal("Interface_Items_Frame_Highlight", Sprite(item.BorderSprite));

			// A cooldown is not a purchase, so TimesBought stays 0.
			item.StartCooldown();
			Assert.Equal(0, item.TimesBought);
			Assert.Equal("Interface_Items_Tick_Grey", Sprite(item.IconSprite));
			Run("set gameState.SpeedModifier 2", "wait 3");
			Assert.Equal(25, item.DisabledSprite.dimensions.y, 1);
			// Paused time does not run the cooldown: the disabled sprite keeps its height of 25
			// across the paused 3 s.
			Run("set gameState.Paused true", "wait 3");
			Assert.Equal(25, item.DisabledSprite.dimensions.y, 1);
			Run("set gameState.Paused false", "wait 3.1");
			Assert.False(item.DisabledSprite.gameObject.activeSelf);
			Assert.Equal("Interface_Items_Tick", Sprite(item.IconSprite));

			Run("set ItemBarButton.Locked true", "set ItemBarButton.Selected false");
			Assert.Equal("Interface_Items_Locked", Sprite(item.IconSprite));
			Assert.False(item.CostParent.activeSelf);
		}

		[Fact]
		public void ScreenshotsInTestModeWriteCropsHideUiAndGoThroughLanguages() {
			Start(true);
			// Test mode makes q write five crops. A PNG's width and height are big-endian at bytes
			// 16 and 20, so bytes 18–19 and 22–23 hold their low halves; every crop fits the
			// 720×1067 screen.
			Run("key q", "wait 0.2");
			// Ordinal sorting keeps the order independent of culture and file system.
			string[] shots = Directory.GetFiles(Folder, "Assets*.png").OrderBy(file => file, System.StringComparer.Ordinal).ToArray();
			var sizes = shots.Select(file => File.ReadAllBytes(file)).Select(png => (png[18] << 8 | png[19], png[22] << 8 | png[23]));
			Assert.Equal(new[] { (600, 960), (640, 960), (720, 960), (600, 1000), (600, 1067) }, sizes);

			GameObject ui = Child(Get<CaptureScreenScript>(), "UIHideElements_0");
			// W hides the UI and freezes time; both come back after 0.2 s.
			Run("key w");
			Assert.False(ui.activeSelf);
			Assert.Equal(0, Time.timeScale);
			Run("wait 0.2");
			Assert.True(ui.activeSelf);
			Assert.Equal(1, Time.timeScale);

			// The earlier shots are deleted so the count of 50 covers only the language run.
			foreach (string shot in Directory.GetFiles(Folder, "Assets*.png")) {
				File.Delete(shot);
			}
			Run("key e");
			Assert.Equal("Spanish", LocalizationManager.CurrentLanguage);
			Assert.Equal("Torreón de piedra", Text(Get<BuildScreen>(), "Title"));
			Run("wait 1");
			Assert.Equal("English", LocalizationManager.CurrentLanguage);
			Assert.Equal(50, Directory.GetFiles(Folder, "Assets*.png").Length);

			// A host started outside test mode has no capture script.
			Start(false);
			Assert.Empty(Object.FindObjectsOfType<CaptureScreenScript>(true));
		}

		[Fact]
		public void LevelsComeFromTheirBlockAllUnlocked() {
			// The levels are checked across the range from 1 to 60: each must carry its own number
			// and have every tower, support and trap unlocked.
			foreach (int number in new[] { 1, 10, 11, 35, 60 }) {
				LevelDefinition level = LevelDefinitions.GetLevel(number).LevelDefinition;
				Assert.Equal(number, level.LevelNumber);
				Assert.All(level.TowersUnlocked.Concat(level.SupportsUnlocked).Concat(level.TrapsUnlocked), Assert.True);
			}
		}
	}
}
