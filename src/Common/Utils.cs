/*
 * Static state shared by the game: the current GameState, the player's profile and progress, audio
 * and shop references, and two events. The static constructor loads the save file the first time
 * Utils is used. Save writes profile and progress into one JSON object under the keys playerData
 * and playerSave, the same keys Load reads back. A purchase goes through AppStore, adds the
 * product to OwnedProducts, saves, and raises an event when the jeweller or the ad state changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;
using TMPro;

namespace Dig.Common {
	/// <summary>
	/// The game's shared state: the level being played, the player's profile and progress (kept in
	/// one file in Application.persistentDataPath), purchases, analytics and ads.
	/// </summary>
	public static class Utils {

		/// <summary>
		/// TowerStats indexes its table by (int)TowerType, so the order of these twelve values
		/// matches the order of its rows.
		/// </summary>
		public enum TowerType { IceBolt, FrostBolt, LongBolt, Fire, Rapid, FireBomb, Lightning, Branching, Charging, Earth, Splash, Concussion }
		public enum TileType { Gold, Crystal, Power, Diamond, Map, Stone, Tunnel, Relic, Lava }
		public enum SupportType { Range, XP, Damage, Gold }
		public enum MineType { Damage, Freeze, Sticky, Acid }
		public enum ItemType { Missile, PowerOrb, Freeze, TreasureChest, Fireball }
		public enum EnemyType { Weak, Fast, Normal, Tough, Armored, IceElemental, FireElemental, LightningElemental, EarthElemental, Splitter, Ghost, Taunt, Spawner, Destroyer, FinalBoss }

		public delegate void ShowAdsChangedHandler(bool showAds);

		public const string Castle1 = "com.selrivik.castle1";
		public const string Castle2 = "com.selrivik.castle2";
		public const string Jeweller = "com.selrivik.jeweller";
		public const string RemoveAds = "com.selrivik.removeads";

		/// <summary>
		/// PlayerData and PlayerSave use public fields, not properties, and System.Text.Json skips
		/// fields unless IncludeFields is on.
		/// </summary>
		static readonly JsonSerializerOptions SaveOptions = new JsonSerializerOptions { IncludeFields = true };

		public static GameState gameState;
		public static PlayerData playerData;
		public static PlayerSave playerSave;

		public static GameAudioManager gameAudioManager;
		public static ShopScreen shopScreen;

		public static bool TestMode = false;

		public static event EventHandler HasJewellerChanged;
		public static event ShowAdsChangedHandler ShowAdsChanged;

		// Goals read from playerSave, so a saved victory can complete them
		public static readonly List<Achievement> AchievementList = new List<Achievement> {
			new Achievement("FirstVictory", Achievement.GoalType.LevelsWon, 1),
			new Achievement("Conqueror", Achievement.GoalType.LevelsWon, 10),
			new Achievement("StarCollector", Achievement.GoalType.Stars, 30),
			new Achievement("Cartographer", Achievement.GoalType.Maps, 5),
			new Achievement("RelicHunter", Achievement.GoalType.Relics, 3),
		};

		// Castle tints for chapters 0 lava, 1 summer, 2 autumn, 3 snow and 4 storm
		static readonly Color[] ChapterTints = {
			new Color(1f, 0.8f, 0.7f),
			new Color(1f, 1f, 1f),
			new Color(1f, 0.9f, 0.75f),
			new Color(0.85f, 0.92f, 1f),
			new Color(0.7f, 0.75f, 0.85f),
		};

		/// <summary>
		/// Runs on the first use of any Utils member, so playerData and playerSave are set before
		/// anything reads them.
		/// </summary>
		static Utils() {
			Load();
		}

		static string SavePath {
			get { return Path.Combine(Application.persistentDataPath, "save.json"); }
		}

		// Reads the profile and progress back, or starts them at their defaults where there is no file
		public static void Load() {
			playerData = new PlayerData();
			playerSave = new PlayerSave();
			if (File.Exists(SavePath)) {
				JsonNode save = JsonNode.Parse(File.ReadAllText(SavePath));
				playerData = save["playerData"].Deserialize<PlayerData>(SaveOptions);
				playerSave = save["playerSave"].Deserialize<PlayerSave>(SaveOptions);
			}
		}

		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			// The anonymous object's property names become the JSON keys playerData and
			// playerSave, which Load looks up.
			File.WriteAllText(SavePath, JsonSerializer.Serialize(new { playerData, playerSave }, SaveOptions));
		}

		public static bool HasCastle1 {
			get { return playerData.OwnedProducts.Contains(Castle1); }
		}

		public static bool HasCastle2 {
			get { return playerData.OwnedProducts.Contains(Castle2); }
		}

		public static bool HasJeweller {
			get { return playerData.OwnedProducts.Contains(Jeweller); }
		}

		// Any purchase removes the ads
		public static bool ShowAds {
			// True only while OwnedProducts is empty.
			get { return playerData.OwnedProducts.Count == 0; }
		}

		public static int GetSelectedCastle() {
			return playerData.SelectedCastle;
		}

		public static void SetSelectedCastle(int castle) {
			playerData.SelectedCastle = castle;
		}

		/// <summary>
		/// The event is logged before the store is asked. Only a successful purchase of a product
		/// not yet owned changes the profile.
		/// </summary>
		public static void PurchaseLicense(string source, string productId) {
			LogEvent("Purchase", source, productId, true, true);
			if (AppStore.Purchase(productId) && !playerData.OwnedProducts.Contains(productId)) {
				bool showedAds = ShowAds;
				playerData.OwnedProducts.Add(productId);
				Save();
				if (productId == Jeweller) {
					HasJewellerChanged?.Invoke(null, EventArgs.Empty);
				}
				// ShowAds is compared before and after the add, so ShowAdsChanged fires only when
				// the owned count goes from 0 to 1.
				if (showedAds != ShowAds) {
					ShowAdsChanged?.Invoke(ShowAds);
				}
			}
			// Called on every path, including a failed or repeated purchase, so shopScreen must be
			// set before any purchase.
			shopScreen.PurchaseHandled();
		}

		// The store's localised price, or the scene's backup label where it gives none
		public static void SetLocalisedPrice(TextMeshPro label, TextMeshPro backupLabel, string productId) {
			string price = AppStore.GetLocalisedPrice(productId);
			if (price != null) {
				label.text = price;
			}
			// Exactly one of the two labels is active afterwards.
			label.gameObject.SetActive(price != null);
			backupLabel.gameObject.SetActive(price == null);
		}

		public static void LogEvent(string category, string action, string label, bool interactive, bool important) {
			Debug.Log(string.Format("event: {0} / {1} / {2} ({3}, {4})", category, action, label, interactive, important));
		}

		public static void OpenURL(string source, string url) {
			LogEvent("Open URL", source, url, true, true);
			Application.OpenURL(url);
		}

		public static void RefreshAd() {
			if (ShowAds) {
				AdNetwork.RequestBanner();
			}
		}

		/// <summary>
		/// Chapters 0 to 4; any other index throws IndexOutOfRangeException.
		/// </summary>
		public static Color GetChapterTint(int chapter) {
			return ChapterTints[chapter];
		}
	}
}
