// Stand-in for Standard Assets' UnityStandardAssets.ImageEffects.BlurOptimized: a renderer effect,
// so nothing is drawn; it only holds its size.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
	public class BlurOptimized : MonoBehaviour {
		public float blurSize = 3;
	}
}
