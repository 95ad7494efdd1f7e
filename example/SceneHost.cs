// Does the engine's part around the scene: runs the player loop and takes the player's input as
// typed commands, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using TMPro;
using Dig.Common;
using Object = UnityEngine.Object;

namespace Dig.Example {
	/// <summary>
	/// Drives the scene that Scene.Build made, one frame at a time. Each command moves the
	/// simulated mouse, steps frames of FrameTime, or reaches into scene objects through
	/// reflection.
	/// </summary>
	public class SceneHost {

		/// <summary>
		/// 60 frames a second, so Wait(1) runs 60 frames.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		/// <summary>
		/// Last mouse position relative to the camera. Tap and Click set it; Drag starts from it
		/// and leaves it where the drag ended.
		/// </summary>
		Vector2 pointer;

		/// <summary>
		/// Builds the scene, loads level 1 (which prints its unlock line) and runs one frame, so
		/// the scene has updated once before the first command.
		/// </summary>
		public SceneHost(bool testMode) {
			Scene.Build(testMode);
			Level(1);
			Frame();
		}

		// Runs one command; a line that can't be read is answered with one line, and the run goes on
		public void Run(string line) {
			// Tabs and repeated spaces count as one separator, and empty lines or lines starting
			// with # are skipped. A missing argument makes words[1] throw, which the catch reports
			// like any other error.
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) {
				return;
			}
			try {
				switch (words[0]) {
				case "tap":
					Tap(words[1], words.Length > 2 ? Parse<float>(words[2]) : 0);
					break;
				case "click":
					Click(words[1]);
					break;
				case "drag":
					Drag(Parse<float>(words[1]));
					break;
				case "key":
					Engine.PressKey(words[1]);
					Frame();
					break;
				case "wait":
					Wait(Parse<float>(words[1]));
					break;
				case "call":
					Call(words[1], words[2], words.Skip(3).ToArray());
					break;
				case "set":
					SetPath(words[1], words[2]);
					break;
				case "level":
					Level(Parse<int>(words[1]));
					break;
				case "show":
					Console.Write(Show());
					break;
				default:
					throw new FormatException("unknown command");
				}
			} catch (Exception e) {
				// Calls made through reflection wrap the thrown exception in a
				// TargetInvocationException, so the inner exception is shown instead, for a
				// readable message.
				Exception cause = e is TargetInvocationException ? e.InnerException : e;
				Console.WriteLine("cannot read \"" + line.Trim() + "\": " + cause.Message);
			}
		}

		public void Frame() {
			Engine.Frame(FrameTime);
		}

		public void Wait(float seconds) {
			// The frame count is seconds over FrameTime, rounded: 0.5 gives 30 frames, 0.01 gives
			// 1, and 0.005 gives none.
			for (int frame = 0; frame < Math.Round(seconds / FrameTime); frame++) {
				Frame();
			}
		}

		// Down on the button, then up dy pixels higher: the press lands in the frame of the release
		public void Tap(string name, float dy) {
			tk2dButton button = Find<tk2dButton>(name);
			// Only x and y are kept, relative to the camera: a button at (400, 0, 0) with the
			// camera at (0, 0, -10) gives a pointer of (400, 0).
			pointer = button.transform.position - Camera.main.transform.position;
			Engine.SetMouse(true, pointer);
			Frame();
			pointer.y += dy;
			Engine.SetMouse(false, pointer);
			button.Press();
			Frame();
		}

		// Down and up over the middle of the object's collider
		public void Click(string name) {
			BoxCollider box = Find<BoxCollider>(name);
			pointer = box.transform.position + box.center - Camera.main.transform.position;
			Engine.SetMouse(true, pointer);
			Frame();
			Engine.SetMouse(false, pointer);
			Frame();
		}

		public void Drag(float dy) {
			// The press starts in place, then the distance is covered in five equal moves of one
			// frame each: drag 100 moves 20 pixels a frame and releases 100 higher.
			const int steps = 5;
			Engine.SetMouse(true, pointer);
			Frame();
			for (int step = 0; step < steps; step++) {
				pointer.y += dy / steps;
				Engine.SetMouse(true, pointer);
				Frame();
			}
			Engine.SetMouse(false, pointer);
			Frame();
		}

		public void Level(int number) {
			// Replaces the shared game state with the new level's state and prints that level's
			// unlock flags.
			Utils.gameState = LevelDefinitions.GetLevel(number);
			LevelDefinition level = Utils.gameState.LevelDefinition;
			Console.WriteLine("level " + level.LevelNumber + ": towers " + Flags(level.TowersUnlocked) + ", supports " + Flags(level.SupportsUnlocked) + ", traps " + Flags(level.TrapsUnlocked));
		}

		static string Flags(bool[] flags) {
			// For example, {true, true, false, false} gives Y,Y,N,N.
			return string.Join(",", flags.Select(flag => flag ? "Y" : "N"));
		}

		// As a scene event would: the scene's component of that type, arguments turned into the parameters' types
		public void Call(string type, string method, string[] args) {
			MonoBehaviour component = Component(type);
			// First throws when no public method of that name fits the argument count, and Run
			// reports it. A method fits when it has at least as many parameters as there are
			// arguments, and no more required parameters than that. Trailing parameters with no
			// argument get their default values.
			MethodInfo target = component.GetType().GetMethods().First(m => m.Name == method
				&& m.GetParameters().Length >= args.Length && m.GetParameters().Count(p => !p.IsOptional) <= args.Length);
			ParameterInfo[] parameters = target.GetParameters();
			object[] values = parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
			object result = target.Invoke(component, values);
			// A coroutine method only builds its iterator when invoked; starting it on the
			// component makes it run over the following frames.
			if (result is IEnumerator routine) {
				component.StartCoroutine(routine);
			}
		}

		// A field or property reached from the level being played (gameState) or from a scene component
		public void SetPath(string path, string value) {
			// Example: "gameState.TowersRemaining 3" reads the static Utils.gameState with a null
			// owner, then sets TowersRemaining on that GameState to 3. A path starting with any
			// other word looks that word up as a component type name, then drops it from the path.
			string[] names = path.Split('.');
			object owner = null;
			Type type = typeof(Utils);
			if (names[0] != nameof(Utils.gameState)) {
				owner = Component(names[0]);
				type = owner.GetType();
				names = names.Skip(1).ToArray();
			}
			for (int i = 0; i < names.Length - 1; i++) {
				owner = Get(Member(type, names[i]), owner);
				type = owner.GetType();
			}
			MemberInfo last = Member(type, names[names.Length - 1]);
			if (last is FieldInfo field) {
				field.SetValue(owner, Convert(value, field.FieldType));
			} else {
				PropertyInfo property = (PropertyInfo)last;
				property.SetValue(owner, Convert(value, property.PropertyType));
			}
		}

		static MemberInfo Member(Type type, string name) {
			// Static members count too. Among several members with the name, the first field or
			// property is used.
			return type.GetMember(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
		}

		static object Get(MemberInfo member, object owner) {
			return member is FieldInfo field ? field.GetValue(owner) : ((PropertyInfo)member).GetValue(owner);
		}

		static object Convert(string text, Type type) {
			// Enums are parsed by name, components by the name of an active object, and anything
			// else with the invariant culture, so 0.5 is always written with a dot.
			if (type.IsEnum) {
				return Enum.Parse(type, text);
			}
			if (typeof(Component).IsAssignableFrom(type)) {
				return Find(text, type);
			}
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		static T Parse<T>(string text) {
			return (T)Convert(text, typeof(T));
		}

		static MonoBehaviour Component(string type) {
			// Matched by the simple type name, with inactive objects included; when there are
			// several of that type, the first one returned is used.
			MonoBehaviour component = Object.FindObjectsOfType<MonoBehaviour>(true).FirstOrDefault(c => c.GetType().Name == type);
			if (component == null) {
				throw new ArgumentException("no component " + type + " in the scene");
			}
			return component;
		}

		static T Find<T>(string name) where T : Component {
			return (T)Find(name, typeof(T));
		}

		// The component of that type on the active scene object of that name
		static Component Find(string name, Type type) {
			// Only active objects are searched, matched by object name and type, so a button
			// inside a hidden popup cannot be tapped.
			Component found = Object.FindObjectsOfType<Component>(false).FirstOrDefault(c => c.name == name && type.IsInstanceOfType(c));
			if (found == null) {
				throw new ArgumentException("no active " + type.Name + " named " + name);
			}
			return found;
		}

		// Each active object, indented under its parent, with its sprite, text and scale
		public string Show() {
			StringBuilder text = new StringBuilder();
			// Starts only from active roots; below them, Show drops each child whose own
			// activeSelf is false, along with all that lies under it.
			foreach (Transform root in Object.FindObjectsOfType<Transform>(false).Where(t => t.parent == null)) {
				Show(root, 0, text);
			}
			return text.ToString();
		}

		static void Show(Transform transform, int depth, StringBuilder text) {
			if (!transform.gameObject.activeSelf) {
				return;
			}
			text.Append(new string(' ', depth * 2)).Append(transform.name);
			tk2dBaseSprite sprite = transform.GetComponent<tk2dBaseSprite>();
			// A sprite whose spriteId is 0 is printed without a name.
			if (sprite != null && sprite.spriteId != 0) {
				text.Append(" [").Append(sprite.GetCurrentSpriteDef().name).Append(']');
			}
			TextMeshPro label = transform.GetComponent<TextMeshPro>();
			if (label != null && label.text != null) {
				text.Append(" \"").Append(label.text).Append('"');
			}
			Vector3 scale = transform.localScale;
			// The scale is printed only when x or y differs from 1, and then only y, with up to
			// two decimals: 0.5 prints scale 0.5 and 1.256 prints scale 1.26.
			if (scale.x != 1 || scale.y != 1) {
				text.Append(string.Format(CultureInfo.InvariantCulture, " scale {0:0.##}", scale.y));
			}
			text.AppendLine();
			foreach (Transform child in transform) {
				Show(child, depth + 1, text);
			}
		}
	}
}
