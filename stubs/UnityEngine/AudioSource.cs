// Stand-in for UnityEngine.AudioSource: the sound device prints the clip it plays.
namespace UnityEngine {
	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip) {
			Debug.Log("sound: " + clip.name);
		}
	}
}
