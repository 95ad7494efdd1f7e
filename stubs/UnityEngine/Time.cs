// Stand-in for UnityEngine.Time: the host's frames drive the clock.
namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1;

		/// <summary>
		/// Here realtimeSinceStartup moves with host frames; in Unity it follows the wall clock.
		/// </summary>
		internal static void Advance(float seconds) {
			frameCount++;
			unscaledDeltaTime = seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
			realtimeSinceStartup += seconds;
		}

		internal static void Reset() {
			deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0;
			frameCount = 0;
			timeScale = 1;
		}
	}
}
