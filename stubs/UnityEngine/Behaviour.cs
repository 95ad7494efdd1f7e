// Stand-in for UnityEngine.Behaviour: the engine is a host and is not rebuilt.
namespace UnityEngine {
	public class Behaviour : Component {
		public bool enabled = true;
	}
}
