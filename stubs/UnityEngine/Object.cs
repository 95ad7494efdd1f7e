// Stand-in for UnityEngine.Object: the engine is a host and is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed or null Object is false, and equal to null.
		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b) {
			return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		// Clones the GameObject with its children and components; serialized fields are copied, and
		// references into the cloned hierarchy point at the clones.
		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
			GameObject copy = source.CloneHierarchy(clones, null);
			foreach (KeyValuePair<Object, Object> pair in clones) {
				if (pair.Key is Component) {
					CopySerializedFields(pair.Key, pair.Value, clones);
				}
			}
			copy.name = source.name + "(Clone)";
			if (Engine.SceneAwake && copy.activeInHierarchy) {
				copy.Wake();
			}
			return (T)clones[original];
		}

		static void CopySerializedFields(Object from, Object to, Dictionary<Object, Object> clones) {
			for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) {
						continue;
					}
					object value = field.GetValue(from);
					if (value is Object reference && clones.ContainsKey(reference)) {
						value = clones[reference];
					} else if (value is Object[] array) {
						Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
						for (int i = 0; i < array.Length; i++) {
							copy.SetValue(array[i] != null && clones.ContainsKey(array[i]) ? clones[array[i]] : array[i], i);
						}
						value = copy;
					}
					// Non-Object references, such as lists or int arrays, are shared with the
					// original, unlike Unity, which copies serialized data.
					field.SetValue(to, value);
				}
			}
		}

		/// <summary>
		/// Destruction is immediate here, unlike Unity, which delays Object.Destroy until after the
		/// current frame's update loop.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject go) {
				go.DestroyHierarchy();
			} else if (obj is Component component && !component.destroyed) {
				component.gameObject.components.Remove(component);
				component.OnDestroyed();
			}
		}

		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object {
			return GameObject.All.Where(g => includeInactive || g.activeInHierarchy)
				.SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}
}
