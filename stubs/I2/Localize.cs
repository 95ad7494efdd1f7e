// Stand-in for I2 Localization's Localize: writes its term's translation into the TextMeshPro on its own GameObject.
using TMPro;
using UnityEngine;

namespace I2.Loc {
	public class Localize : MonoBehaviour {
		public string Term;

		public void SetTerm(string term) {
			Term = term;
			OnLocalize();
		}

		public void OnLocalize() {
			TextMeshPro label = GetComponent<TextMeshPro>();
			if (label != null && Term != null) {
				label.text = LocalizationManager.GetTermTranslation(Term);
			}
		}
	}
}
