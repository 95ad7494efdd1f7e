// Stand-in for UnityEngine.Application; the host may point both folders elsewhere.
using System.IO;

namespace UnityEngine {
	public static class Application {
		public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "Save");

		// No browser here: prints the address it would open
		public static void OpenURL(string url) {
			Debug.Log("open url: " + url);
		}
	}
}
