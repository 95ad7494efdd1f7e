// Stand-in for UnityEngine.ParticleSystem: a renderer effect, so nothing is drawn; it only plays and stops.
namespace UnityEngine {
	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}
}
