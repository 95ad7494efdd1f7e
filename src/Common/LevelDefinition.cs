using System;
using System.Linq;

namespace Dig.Common {
	/// <summary>
	/// One level, with the towers, support towers and traps it lets the player build.
	/// </summary>
	public class LevelDefinition {

		public int LevelNumber;

		// One flag for each of the four base towers (Ice, Fire, Lightning, Earth), support towers and traps
		public bool[] TowersUnlocked;
		public bool[] SupportsUnlocked;
		public bool[] TrapsUnlocked;

		public LevelDefinition(int levelNumber, string towers, string supports, string traps) {
			LevelNumber = levelNumber;
			SetLocks(towers, supports, traps);
		}

		// Each list is comma-separated Y/N flags
		public void SetLocks(string towers, string supports, string traps) {
			TowersUnlocked = ReadFlags(towers);
			SupportsUnlocked = ReadFlags(supports);
			TrapsUnlocked = ReadFlags(traps);
		}

		static bool[] ReadFlags(string flags) {
			return flags.Split(',').Select(flag => flag.Trim().Equals("Y", StringComparison.OrdinalIgnoreCase)).ToArray();
		}
	}
}
