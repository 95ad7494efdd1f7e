using System.Collections;
using UnityEngine;
using TMPro;

namespace Dig {
	/// <summary>
	/// Counts the diamonds mined in a level up on the result screen.
	/// </summary>
	public class GameOverDiamonds : MonoBehaviour {

		public TextMeshPro DiamondLabel;

		public IEnumerator PlayDiamondAnimation(float seconds, int diamonds) {
			for (float time = 0; time < seconds; time += Time.deltaTime) {
				DiamondLabel.text = ((int)(diamonds * time / seconds)).ToString();
				yield return null;
			}
			DiamondLabel.text = diamonds.ToString();
		}
	}
}
