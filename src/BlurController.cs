/*
 * Animates a blur image effect's size between 3 and the configured BlurSize, either at once or
 * over about one second driven by Update.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Dig {
	public class BlurController : MonoBehaviour {

		public BlurOptimized Blur;
		public float BlurSize;
		public GameObject ParentGameObject;

		/// <summary>
		/// Parent's Y from Awake, so SetEnabled offsets from a fixed base and repeated calls never
		/// accumulate the -1 shift.
		/// </summary>
		float ParentGameObjectY;
		bool animating = false;

		float effectCounter = 0;
		float startSize;
		float endSize;

		void Awake() {
			ParentGameObjectY = ParentGameObject.transform.position.y;
		}

		void Start () {

		}

		void Update () {

			// Animate the blur if needed
			if (animating == true) {
				effectCounter += Time.deltaTime;
				// effectCounter grows by frame time, so the interpolation factor goes from 0 to 1
				// in about one second; animating stops once it reaches 1.
				Blur.blurSize = Mathfx.Lerp (startSize, endSize, effectCounter);

				if (effectCounter >= 1) {
					animating = false;
				}
			} 
		}

		// Animates the blur in
		public void ShowBlur(bool animate) {
			if (animate == true) {
				startSize = 3;
				endSize = BlurSize;
				effectCounter = 0f;
				animating = true;
			} else {
				animating = false;
				Blur.blurSize = BlurSize;
			}
		}

		// Animates the blur out
		public void HideBlur (bool animate) {
			if (animate == true) {
				startSize = BlurSize;
				endSize = 3;
				effectCounter = 0f;
				animating = true;
			} else {
				animating = false;
				Blur.blurSize = 3;
			}
		}

		void SetEnabled(bool enable) {
			ParentGameObject.transform.position = new Vector3(ParentGameObject.transform.position.x,
			                                                  ParentGameObjectY + (enable ? -1 : 0), ParentGameObject.transform.position.z);
			Blur.enabled = enable;
		}
	}
}
