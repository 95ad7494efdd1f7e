using UnityEngine;

namespace Dig {
	/// <summary>
	/// Scrolls a list's content up and down as the pointer is dragged, between 0 and the max range.
	/// </summary>
	public class MenuScroll : MonoBehaviour {

		// Height of a list's visible part
		public const float VisibleHeight = 325f;
		// A press that moves further than this is a drag, not a tap
		const float DragThreshold = 10f;

		public Transform Content;

		public bool UserIsScrolling { get; private set; }

		float maxRange;
		// The offset asked for by a drag or MoveToShowRange; the content shows it held within the range
		float target;
		float contentTop;
		float pressY;
		float lastY;

		float Offset {
			get { return Mathf.Clamp(target, 0, Mathf.Max(0, maxRange)); }
		}

		void Awake() {
			contentTop = Content.localPosition.y;
		}

		void Update() {
			float y = Input.mousePosition.y;
			if (Input.GetMouseButtonDown(0)) {
				pressY = lastY = y;
				UserIsScrolling = false;
			} else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) {
				// Still true on the frame of the release, so the release is not taken for a tap
				if (Mathf.Abs(y - pressY) > DragThreshold) {
					UserIsScrolling = true;
				}
				if (UserIsScrolling) {
					target = Mathf.Clamp(Offset + y - lastY, 0, Mathf.Max(0, maxRange));
				}
				lastY = y;
			} else {
				UserIsScrolling = false;
			}
			Content.localPosition = new Vector3(Content.localPosition.x, contentTop + Offset, Content.localPosition.z);
		}

		// A negative max means the list fits and does not scroll
		public void SetMaxRange(float max) {
			maxRange = max;
		}

		public void Reset() {
			target = 0;
			Content.localPosition = new Vector3(Content.localPosition.x, contentTop, Content.localPosition.z);
		}

		// Scrolls the least that brings the span from top down to bottom (list positions, 0 and
		// below) into view, keeping its top in view when it is taller than the view
		public void MoveToShowRange(float top, float bottom) {
			if (top > -Offset) {
				target = -top;
			} else if (bottom < -Offset - VisibleHeight) {
				target = Mathf.Min(-top, -bottom - VisibleHeight);
			}
		}
	}
}
