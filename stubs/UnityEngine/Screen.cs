// Stand-in for UnityEngine.Screen: the size of the blank screen, set by the host.
namespace UnityEngine {
	public static class Screen {
		public static int width = 720;
		public static int height = 1067;
	}
}
