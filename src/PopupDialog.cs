using System;
using UnityEngine;

namespace Dig {
	/// <summary>
	/// Sits on a popup screen's own GameObject: grows it in when shown and shrinks it out before
	/// deactivating it when hidden. Runs on unscaled time, so it works while the game is paused.
	/// </summary>
	public class PopupDialog : MonoBehaviour {

		public event EventHandler FinishedAnimating;

		// Scale change per second: the animation takes a fifth of a second
		public float AnimationSpeed = 5f;

		float scale = 1;
		bool animating;
		bool hiding;

		void Update() {
			if (!animating) {
				return;
			}
			scale = Mathf.Clamp01(scale + (hiding ? -1 : 1) * AnimationSpeed * Time.unscaledDeltaTime);
			transform.localScale = new Vector3(scale, scale, 1);
			if (hiding && scale <= 0) {
				Hide(false);
			} else if (!hiding && scale >= 1) {
				animating = false;
				FinishedAnimating?.Invoke(this, EventArgs.Empty);
			}
		}

		public void Show(bool animate) {
			gameObject.SetActive(true);
			hiding = false;
			animating = animate;
			scale = animate ? 0 : 1;
			transform.localScale = new Vector3(scale, scale, 1);
		}

		public void Hide(bool animate) {
			if (animate && gameObject.activeInHierarchy) {
				hiding = true;
				animating = true;
			} else {
				// Back at full size, for whoever activates it next
				hiding = false;
				animating = false;
				transform.localScale = new Vector3(1, 1, 1);
				gameObject.SetActive(false);
			}
		}

		// Shown and not hiding
		public bool IsActive() {
			return gameObject.activeSelf && !hiding;
		}
	}
}
