using System.Collections.Generic;

namespace Dig.Common {
	/// <summary>
	/// The player's profile, saved by Utils.Save.
	/// </summary>
	public class PlayerData {

		public int Diamonds;

		public bool ShowJewellerInGame = true;
		public bool ShowRemoveAdsInGame = true;

		// Castle 0 is always owned
		public int SelectedCastle;

		public List<string> OwnedProducts = new List<string>();
	}
}
