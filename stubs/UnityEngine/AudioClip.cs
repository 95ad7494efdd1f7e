// Stand-in for UnityEngine.AudioClip: a named sound, blank here.
namespace UnityEngine {
	public class AudioClip : Object {
		public AudioClip(string name) {
			this.name = name;
		}
	}
}
