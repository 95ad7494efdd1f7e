// Stand-in for UnityEngine.Input: the host sets the pointer and the keys (Engine.SetMouse, Engine.PressKey).
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		internal static bool Held;
		internal static bool WasHeld;
		internal static Vector2 Position;
		internal static readonly HashSet<string> Keys = new HashSet<string>();

		public static Vector3 mousePosition { get { return Position; } }

		/// <summary>
		/// Only button 0 is tracked; any other button gives false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) {
			return button == 0 && Held && !WasHeld;
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && Held;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && !Held && WasHeld;
		}

		public static bool GetKeyDown(string name) {
			return Keys.Contains(name);
		}

		internal static void EndFrame() {
			WasHeld = Held;
			Keys.Clear();
		}

		internal static void Reset() {
			Held = WasHeld = false;
			Position = new Vector2(0, 0);
			Keys.Clear();
		}
	}
}
