// Stand-in for TextMeshPro's TMPro.TextMeshPro: the text a label shows. Nothing is drawn.
using UnityEngine;

namespace TMPro {
	public class TextMeshPro : MonoBehaviour {
		public string text;
	}
}
