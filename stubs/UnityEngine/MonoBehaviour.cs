// Stand-in for UnityEngine.MonoBehaviour: the engine is a host and is not rebuilt. Engine.Frame
// sends its messages and steps its coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because " + name + " is inactive");
				return null;
			}
			Coroutine coroutine = new Coroutine(routine);
			coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		internal void Step(Coroutine coroutine) {
			if (!coroutine.Routine.MoveNext()) {
				coroutines.Remove(coroutine);
				return;
			}
			// A yielded Coroutine is only stored, so Engine resumes the routine next frame. Unity
			// instead waits for that coroutine to finish.
			coroutine.Wait = coroutine.Routine.Current;
			coroutine.Frame = Time.frameCount;
			if (coroutine.Wait is WaitForSeconds wait) {
				coroutine.Until = Time.time + wait.Seconds;
			}
		}

		internal void Wake() {
			if (!awoken) {
				awoken = true;
				Send("Awake");
			}
		}

		internal void Send(string message) {
			MethodInfo method;
			if (!Messages.TryGetValue((GetType(), message), out method)) {
				method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
				Messages[(GetType(), message)] = method;
			}
			method?.Invoke(this, null);
		}

		internal override void OnDestroyed() {
			base.OnDestroyed();
			coroutines.Clear();
			if (awoken) {
				Send("OnDestroy");
			}
		}
	}
}
