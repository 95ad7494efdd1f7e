using UnityEngine;

namespace Dig {
	/// <summary>
	/// The castle shown on the build screen, with a short pop of its scale when it changes.
	/// </summary>
	public class MenuCastle : MonoBehaviour {

		public tk2dSprite CastleSprite;

		// Scale at the start of the pop, and how fast it settles back to 1
		public float PopScale = 1.2f;
		public float PopSpeed = 1f;

		float scale = 1;

		void Update() {
			if (scale > 1) {
				scale = Mathf.Max(1, scale - PopSpeed * Time.unscaledDeltaTime);
				transform.localScale = new Vector3(scale, scale, 1);
			}
		}

		public void Show() {
			gameObject.SetActive(true);
		}

		public void Hide() {
			gameObject.SetActive(false);
		}

		public void SetupCastle(int castle, bool animate) {
			CastleSprite.SetSprite("Menu_Castle_0" + castle);
			scale = animate ? PopScale : 1;
			transform.localScale = new Vector3(scale, scale, 1);
		}
	}
}
