using UnityEngine;

namespace Dig {
	/// <summary>
	/// Bobs its object up and down while enabled.
	/// </summary>
	public class BounceScript : MonoBehaviour {

		public float Height = 4f;
		public float Speed = 6f;

		Vector3 restPosition;
		float time;

		void Awake() {
			restPosition = transform.localPosition;
		}

		void Update() {
			time += Time.unscaledDeltaTime;
			transform.localPosition = restPosition + new Vector3(0, Height * Mathf.Sin(time * Speed), 0);
		}
	}
}
