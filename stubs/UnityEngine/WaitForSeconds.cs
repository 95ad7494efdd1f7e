// Stand-in for UnityEngine.WaitForSeconds: resumes a coroutine after that much scaled time.
namespace UnityEngine {
	public class WaitForSeconds {
		internal readonly float Seconds;

		public WaitForSeconds(float seconds) {
			Seconds = seconds;
		}
	}
}
