// The host's side of the engine stand-in: what Unity does between the scripts' calls. The host
// builds its scene, calls Wake, feeds the input and runs frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		public static bool SceneAwake { get; private set; }

		// Destroys every object and starts the clock and the input over
		public static void Reset() {
			foreach (GameObject go in GameObject.All.Where(g => g.transform.parent == null).ToList()) {
				Object.Destroy(go);
			}
			GameObject.All.Clear();
			SceneAwake = false;
			Time.Reset();
			Input.Reset();
		}

		// The scene has been built: every active object wakes
		public static void Wake() {
			SceneAwake = true;
			foreach (GameObject go in GameObject.All.Where(g => g.transform.parent == null).ToList()) {
				go.Wake();
			}
		}

		public static void SetMouse(bool held, Vector2 position) {
			Input.Held = held;
			Input.Position = position;
		}

		public static void PressKey(string key) {
			Input.Keys.Add(key);
		}

		// One frame: Start, Update, coroutines, LateUpdate, end-of-frame coroutines
		public static void Frame(float seconds) {
			Time.Advance(seconds);
			List<MonoBehaviour> behaviours = GameObject.All.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started).ToList()) {
				if (Running(behaviour)) {
					behaviour.started = true;
					behaviour.Send("Start");
				}
			}
			Send(behaviours, "Update");
			RunCoroutines(behaviours, false);
			Send(behaviours, "LateUpdate");
			RunCoroutines(behaviours, true);
			Input.EndFrame();
		}

		static bool Running(MonoBehaviour behaviour) {
			return behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
		}

		static void Send(List<MonoBehaviour> behaviours, string message) {
			foreach (MonoBehaviour behaviour in behaviours) {
				if (Running(behaviour) && behaviour.started) {
					behaviour.Send(message);
				}
			}
		}

		static void RunCoroutines(List<MonoBehaviour> behaviours, bool endOfFrame) {
			foreach (MonoBehaviour behaviour in behaviours) {
				foreach (Coroutine coroutine in behaviour.coroutines.Where(c => Ready(c, endOfFrame)).ToList()) {
					if (behaviour.coroutines.Contains(coroutine)) {
						behaviour.Step(coroutine);
					}
				}
			}
		}

		static bool Ready(Coroutine coroutine, bool endOfFrame) {
			if (coroutine.Wait is WaitForEndOfFrame) {
				return endOfFrame;
			}
			if (endOfFrame || coroutine.Frame >= Time.frameCount) {
				return false;
			}
			return !(coroutine.Wait is WaitForSeconds) || Time.time >= coroutine.Until;
		}
	}
}
