// Builds the game's one scene in code, as Unity would load it: every component of src/ on its own
// GameObject, its serialized fields pointing at children named after them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using I2.Loc;
using TMPro;
using Dig.Common;
using Object = UnityEngine.Object;

namespace Dig.Example {
	/// <summary>
	/// Builds each screen as a GameObject with its script and sets by hand only the references that
	/// need a particular name, tag, text, parent or shared instance. It then calls Wire, which
	/// fills every Unity reference still null with a new child. Wire never overwrites a field that
	/// is already set, so the hand setup must come before it.
	/// </summary>
	public static class Scene {

		/// <summary>
		/// Child wires a new component recursively only when its type comes from this assembly, the
		/// one that holds BuildScreen. Components from other assemblies, such as Camera or
		/// TextMeshPro, are only added, with their defaults.
		/// </summary>
		static readonly Assembly Game = typeof(BuildScreen).Assembly;

		/// <summary>
		/// Engine.Reset comes first so that a second Build starts from an empty scene, and TestMode
		/// is set before any object exists. Engine.Wake is called only after every screen is wired,
		/// so all references are in place when it runs.
		/// </summary>
		public static void Build(bool testMode) {
			Engine.Reset();
			Utils.TestMode = testMode;

			GameObject camera = new GameObject("MainCamera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>().transform.localPosition = new Vector3(0, 0, -10);

			// Prefabs stay out of the scene: their holder is never active
			GameObject prefabs = new GameObject("Prefabs");
			// Child and Wire keep building each prefab's own children under this holder, so the
			// whole prefab tree stays inactive with it.
			prefabs.SetActive(false);

			GameAudioManager audio = new GameObject("GameAudioManager").AddComponent<GameAudioManager>();
			audio.MenuAudioSource = audio.gameObject.AddComponent<AudioSource>();
			// One AudioClip for each name of MenuSoundEffect, in the order Enum.GetNames gives
			// them, each clip named after its effect.
			audio.MenuSounds = Enum.GetNames(typeof(GameAudioManager.MenuSoundEffect)).Select(sound => new AudioClip(sound)).ToArray();
			new GameObject("ShopScreen").AddComponent<ShopScreen>();
			// Kept in a local so that CaptureScreenScript's languageToggle field gets this same
			// object below, and not a new child made by Wire.
			LanguageToggleScript languageToggle = new GameObject("LanguageToggle").AddComponent<LanguageToggleScript>();

			AchievementsScreen achievements = Popup<AchievementsScreen>();
			// The card parent is made and parented by hand so that the MenuScroll below scrolls
			// the same transform the cards go under. Wire leaves both fields alone later, since
			// they are no longer null.
			achievements.AchievementCardParent = new GameObject("AchievementCardParent").transform;
			achievements.AchievementCardParent.parent = achievements.transform;
			achievements.MenuScroll = Scroll(achievements, achievements.AchievementCardParent);
			// Prefab goes through Child, so when the card type is in the game's assembly its own
			// fields, such as Title and ProgressLabel, are wired as children under the inactive
			// holder. Each Localize child also gets a TextMeshPro beside it.
			achievements.Prefab_AchievementCard = Prefab<AchievementCardScript>("AchievementCard", prefabs).gameObject;
			Button("Achievements_Close", "AchievementButton", achievements.transform);
			Wire(achievements);

			BuildScreen build = Popup<BuildScreen>();
			tk2dButton buy = Button("Build_Buy", "BuildButton", build.transform);
			// BuyButton and the fields after it are set through Set, by name, because they are not
			// public. The sliced sprite goes on the button's own object, so the button and the
			// sprite share it.
			Set(build, "BuyButton", buy.gameObject.AddComponent<tk2dSlicedSprite>());
			Set(build, "BuyButtonScript", buy);
			// The backup label's text is fixed here because Utils.SetLocalisedPrice shows this
			// label, in place of BuyButtonLabel, when the store gives no price.
			TextMeshPro backupLabel = Child<TextMeshPro>("BuyButtonLabelBackup", buy.transform);
			backupLabel.text = "Buy";
			Set(build, "BuyButtonLabelBackup", backupLabel);
			Set(build, "BuyButtonLabel", Child<TextMeshPro>("BuyButtonLabel", buy.transform));
			GameObject checkBox = Button("ShowInGameCheckBox", "BuildButton", build.transform).gameObject;
			Set(build, "ShowInGameCheckBox", checkBox);
			// GameObject is not a Component, so the check sprite is made with the non-generic
			// Child, which returns the bare GameObject, as a child of the check box.
			Set(build, "ShowInGameCheckSprite", Child("ShowInGameCheckSprite", typeof(GameObject), checkBox.transform));
			Button("Build_Close", "BuildButton", build.transform);
			Button("Build_Next", "BuildButton", build.transform);
			Button("Build_Prev", "BuildButton", build.transform);
			Wire(build);

			HelpMenu help = Popup<HelpMenu>();
			help.HelpCardParent = new GameObject("HelpCardParent").transform;
			help.HelpCardParent.parent = help.transform;
			help.MenuScroll = Scroll(help, help.HelpCardParent);
			help.HelpMainMenuParent = new GameObject("HelpMainMenuParent");
			help.HelpMainMenuParent.transform.parent = help.transform;
			// One HelpButton-tagged button for each page, named Help_ plus the page, e.g.
			// Help_Traps, all under HelpMainMenuParent so that one object holds the whole page
			// list.
			foreach (string page in new[] { "Towers", "Traps", "Enemies", "Support", "Resources", "Items" }) {
				Button("Help_" + page, "HelpButton", help.HelpMainMenuParent.transform);
			}
			help.HelpBackButton = Button("Help_Back", "HelpButton", help.transform).gameObject;
			Button("Help_Close", "HelpButton", help.transform);
			HelpCardScript helpCard = Prefab<HelpCardScript>("HelpCard", prefabs);
			// The card prefab gets the ClickableObject layer and a 500 by 80 collider so that a
			// click can hit it; SceneHost.Click aims at the centre of that BoxCollider.
			helpCard.gameObject.layer = LayerMask.NameToLayer("ClickableObject");
			helpCard.gameObject.AddComponent<BoxCollider>().size = new Vector3(500, 80, 1);
			help.Prefab_HelpCard = helpCard.gameObject;
			Wire(help);

			// Full-screen panels are scaled through their parent, so every panel sits in a container
			TutorialPopup tutorial = new GameObject("TutorialPopup").AddComponent<TutorialPopup>();
			Child<tk2dSlicedSprite>("TutorialScreenBackground", tutorial.transform);
			// Wire gets the TutorialPanels container as its parent, so each panel field becomes a
			// child of that container and not of the popup itself.
			Wire(tutorial, ((GameObject)Child("TutorialPanels", typeof(GameObject), tutorial.transform)).transform);
			// Both objects are made by the Wire call above, so they can only be moved, or given a
			// BounceScript, after it.
			tutorial.NewEnemyHeldCard.transform.parent = tutorial.NewEnemy.transform;
			tutorial.Level_01_AffordTower.AddComponent<BounceScript>();

			VictoryScreen victory = Popup<VictoryScreen>();
			Wire(victory);

			WeatherScript weather = new GameObject("WeatherScript").AddComponent<WeatherScript>();
			// Each sprite object is named after the sprite it shows. The arrays are set before
			// Wire, which fills only arrays that are null or empty, so these are kept.
			weather.SpriteList1 = new[] { Sprite("Scenery_Hills-01", weather.transform), Sprite("Scenery_Trees-01", weather.transform) };
			weather.SpriteList2 = new[] { Sprite("Scenery_Hills_Fade-01", weather.transform), Sprite("Scenery_Trees_Fade-01", weather.transform) };
			weather.CastleSprites = new[] { Sprite("Castle_Wall", weather.transform), Sprite("Castle_Tower", weather.transform) };
			Wire(weather);
			// Sky1 is one of the children Wire made, so its sprite can only be set after that
			// call.
			weather.Sky1.SetSprite("Background_Sky-01");

			BlurController blur = new GameObject("BlurController").AddComponent<BlurController>();
			blur.BlurSize = 10;
			Wire(blur);

			Wire(new GameObject("AdDefault").AddComponent<AdDefault>());
			Wire(new GameObject("ItemBarButton").AddComponent<ItemBarButton>());

			CaptureScreenScript capture = new GameObject("CaptureScreenScript").AddComponent<CaptureScreenScript>();
			// Six anchors, one child for each point, named Anchor_ plus the point (e.g.
			// Anchor_UpperLeft), each 10 by 10 pixels from its corner or edge.
			tk2dBaseSprite.Anchor[] anchorPoints = { tk2dBaseSprite.Anchor.UpperLeft, tk2dBaseSprite.Anchor.UpperCenter, tk2dBaseSprite.Anchor.UpperRight, tk2dBaseSprite.Anchor.LowerLeft, tk2dBaseSprite.Anchor.LowerCenter, tk2dBaseSprite.Anchor.LowerRight };
			Set(capture, "anchors", anchorPoints.Select(point => Anchor(point, capture.transform)).ToArray());
			Set(capture, "languageToggle", languageToggle);
			Wire(capture);

			// After Wake the item bar button is set up as the item bar would set it.
			// FindObjectsOfType with true also sees inactive objects, and the [0] relies on the
			// ItemBarButton built above: it gets a missile item costing 5 diamonds, with a
			// cooldown of 12.
			Engine.Wake();

			// As the item bar would
			Object.FindObjectsOfType<ItemBarButton>(true)[0].Setup(new ItemDefinition { DiamondCost = 5, ShortName = "Missile", Cooldown = 12, IconName = "Interface_Items_Missile" });
		}

		// A popup screen, its PopupDialog on its own object
		static T Popup<T>() where T : Component {
			// The screen and its PopupDialog share one GameObject named after the screen type. The
			// first serialized PopupDialog field, if the type has one, is pointed at that dialog;
			// otherwise the dialog stays on the object, unreferenced.
			GameObject go = new GameObject(typeof(T).Name);
			PopupDialog popup = go.AddComponent<PopupDialog>();
			T screen = go.AddComponent<T>();
			FieldInfo field = SerializedFields(typeof(T)).FirstOrDefault(f => f.FieldType == typeof(PopupDialog));
			field?.SetValue(screen, popup);
			return screen;
		}

		/// <summary>
		/// A child named MenuScroll under the screen, whose Content is the given transform;
		/// AchievementsScreen, for example, scrolls AchievementCardParent.
		/// </summary>
		static MenuScroll Scroll(Component screen, Transform content) {
			GameObject go = new GameObject("MenuScroll");
			go.transform.parent = screen.transform;
			MenuScroll scroll = go.AddComponent<MenuScroll>();
			scroll.Content = content;
			return scroll;
		}

		/// <summary>
		/// Children of the inactive Prefabs holder are inactive with it, which keeps prefab
		/// templates out of the live scene.
		/// </summary>
		static T Prefab<T>(string name, GameObject holder) where T : Component {
			return Child<T>(name, holder.transform);
		}

		/// <summary>
		/// Every button is tagged and named, so that SceneHost.Tap can find it by that name among
		/// the active objects.
		/// </summary>
		static tk2dButton Button(string name, string tag, Transform parent) {
			tk2dButton button = Child<tk2dButton>(name, parent);
			button.gameObject.tag = tag;
			// Beside the card lists, so that a tap on a button is not a tap on a card
			button.transform.localPosition = new Vector3(400, 0, 0);
			return button;
		}

		/// <summary>
		/// The object is given the sprite's name, so Show's tree lists it under the same name it
		/// prints in brackets.
		/// </summary>
		static tk2dSprite Sprite(string spriteName, Transform parent) {
			tk2dSprite sprite = Child<tk2dSprite>(spriteName, parent);
			sprite.SetSprite(spriteName);
			return sprite;
		}

		static tk2dCameraAnchor Anchor(tk2dBaseSprite.Anchor point, Transform parent) {
			tk2dCameraAnchor anchor = Child<tk2dCameraAnchor>("Anchor_" + point, parent);
			anchor.AnchorPoint = point;
			anchor.AnchorOffsetPixels = new Vector2(10, 10);
			return anchor;
		}

		static T Child<T>(string name, Transform parent) where T : Component {
			return (T)Child(name, typeof(T), parent);
		}

		/// <summary>
		/// GameObject and Transform are returned without AddComponent; the Transform returned is
		/// the one every GameObject already has.
		/// </summary>
		static object Child(string name, Type type, Transform parent) {
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			if (type == typeof(GameObject)) {
				return go;
			}
			if (type == typeof(Transform)) {
				return go.transform;
			}
			Component component = go.AddComponent(type);
			if (component is Localize) {
				go.AddComponent<TextMeshPro>();
			}
			// Effects wait in the scene until a script starts them
			if (component is ParticleSystem) {
				go.SetActive(false);
			}
			// Game-assembly components are wired with their own object as parent, so their unset
			// references become their own children; this recursion is how one Wire call builds a
			// whole screen.
			if (type.Assembly == Game) {
				Wire(component);
			}
			return component;
		}

		// Points each serialized field left unset at a new child named after it
		static void Wire(Component component, Transform parent = null) {
			// With no parent given, new children go under the component's own object.
			parent = parent ?? component.transform;
			foreach (FieldInfo field in SerializedFields(component.GetType())) {
				Type type = field.FieldType;
				object value = field.GetValue(component);
				// An array of Unity objects that is null or empty gets a one-element array, whose
				// only item is a child named after the field plus _0. A single reference that is
				// null gets a child named after the field, as Sky1 does for WeatherScript. Fields
				// already set, and fields of non-Unity types, are left alone.
				if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()) && (value == null || ((Array)value).Length == 0)) {
					Array array = Array.CreateInstance(type.GetElementType(), 1);
					array.SetValue(Child(field.Name + "_0", type.GetElementType(), parent), 0);
					field.SetValue(component, array);
				} else if (typeof(Object).IsAssignableFrom(type) && value == null) {
					field.SetValue(component, Child(field.Name, type, parent));
				}
			}
		}

		/// <summary>
		/// Public fields plus non-public ones marked SerializeField. GetFields does not return
		/// private fields declared on base classes, so those are never wired.
		/// </summary>
		static IEnumerable<FieldInfo> SerializedFields(Type type) {
			return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(field => field.IsPublic || field.GetCustomAttribute<SerializeField>() != null);
		}

		/// <summary>
		/// Finds the field by name, public or not. A name that does not exist gives a null
		/// FieldInfo, and the call throws.
		/// </summary>
		static void Set(Component component, string field, object value) {
			component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(component, value);
		}
	}
}
