using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

namespace Dig {
	/// <summary>
	/// Moves the game to the next language of the language source.
	/// </summary>
	public class LanguageToggleScript : MonoBehaviour {

		public void ToggleLanguage() {
			List<string> languages = LocalizationManager.GetAllLanguages();
			int next = (languages.IndexOf(LocalizationManager.CurrentLanguage) + 1) % languages.Count;
			LocalizationManager.CurrentLanguage = languages[next];
		}
	}
}
