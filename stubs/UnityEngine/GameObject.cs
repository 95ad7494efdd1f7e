// Stand-in for UnityEngine.GameObject: the engine is a host and is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class GameObject : Object {
		internal static readonly List<GameObject> All = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		bool active = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			All.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity, which sends them on each switch.
		/// </summary>
		public void SetActive(bool value) {
			if (active == value) {
				return;
			}
			bool wasActive = activeInHierarchy;
			active = value;
			if (wasActive && !value) {
				// Coroutines end when their object is deactivated
				foreach (MonoBehaviour behaviour in Hierarchy().SelectMany(g => g.components).OfType<MonoBehaviour>()) {
					behaviour.coroutines.Clear();
				}
			} else if (value && Engine.SceneAwake && activeInHierarchy) {
				Wake();
			}
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (Engine.SceneAwake && activeInHierarchy && component is MonoBehaviour behaviour) {
				behaviour.Wake();
			}
			return component;
		}

		// Active objects only
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return All.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		// This object and all below it, parents first
		internal IEnumerable<GameObject> Hierarchy() {
			yield return this;
			foreach (Transform child in transform) {
				foreach (GameObject go in child.gameObject.Hierarchy()) {
					yield return go;
				}
			}
		}

		// Awake, once, for every behaviour below that is now active
		internal void Wake() {
			foreach (GameObject go in Hierarchy().ToList()) {
				if (go.activeInHierarchy) {
					foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList()) {
						behaviour.Wake();
					}
				}
			}
		}

		internal GameObject CloneHierarchy(Dictionary<Object, Object> clones, Transform parent) {
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.layer = layer;
			copy.active = active;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			clones[this] = copy;
			clones[transform] = copy.transform;
			foreach (Component component in components.Skip(1)) {
				Component componentCopy = (Component)Activator.CreateInstance(component.GetType());
				componentCopy.gameObject = copy;
				copy.components.Add(componentCopy);
				clones[component] = componentCopy;
			}
			foreach (Transform child in transform) {
				child.gameObject.CloneHierarchy(clones, copy.transform);
			}
			return copy;
		}

		internal void DestroyHierarchy() {
			transform.parent = null;
			foreach (GameObject go in Hierarchy().ToList()) {
				foreach (Component component in go.components.Skip(1).ToList()) {
					Destroy(component);
				}
				go.destroyed = true;
				go.transform.destroyed = true;
				All.Remove(go);
			}
		}
	}
}
