using UnityEngine;
using I2.Loc;

namespace Dig {
	/// <summary>
	/// The tip under a level's result.
	/// </summary>
	public class GameOverTip : MonoBehaviour {

		public Localize Tip;

		public void ShowTip(int stars, bool replayAvailable) {
			if (stars >= 3) {
				Tip.SetTerm("Tip/AllStars");
			} else if (replayAvailable) {
				Tip.SetTerm("Tip/ReplayForStars");
			} else {
				Tip.SetTerm("Tip/NextLevel");
			}
		}
	}
}
