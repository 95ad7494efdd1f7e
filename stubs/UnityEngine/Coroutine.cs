// Stand-in for UnityEngine.Coroutine: a running iterator and what it waits for.
using System.Collections;

namespace UnityEngine {
	public class Coroutine {
		internal readonly IEnumerator Routine;
		internal object Wait;
		internal int Frame;
		internal float Until;

		internal Coroutine(IEnumerator routine) {
			Routine = routine;
		}
	}
}
