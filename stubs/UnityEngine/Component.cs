// Stand-in for UnityEngine.Component: the engine is a host and is not rebuilt.
namespace UnityEngine {
	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal virtual void OnDestroyed() {
			destroyed = true;
		}
	}
}
