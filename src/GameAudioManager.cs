using UnityEngine;
using Dig.Common;

namespace Dig {
	/// <summary>
	/// Plays the game's sounds; the menu sounds are one clip each, in MenuSoundEffect order.
	/// </summary>
	public class GameAudioManager : MonoBehaviour {

		public enum MenuSoundEffect {
			Button,
			ButtonSmall,
			Upgrade,
			WindowOpen,
			WindowClose,
			Notification,
			LoadingClang,
			LoadingWoosh,
		}

		public AudioSource MenuAudioSource;
		public AudioClip[] MenuSounds = new AudioClip[0];

		void Awake() {
			Utils.gameAudioManager = this;
		}

		public void PlayMenuSound(MenuSoundEffect effect) {
			MenuAudioSource.PlayOneShot(MenuSounds[(int)effect]);
		}
	}
}
