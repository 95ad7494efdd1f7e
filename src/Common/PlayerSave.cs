using System.Linq;

namespace Dig.Common {
	/// <summary>
	/// The player's progress through levels 1 to 60, saved by Utils.Save.
	/// </summary>
	public class PlayerSave {

		public LevelData[] LevelData = Enumerable.Range(0, 61).Select(level => new LevelData()).ToArray();

		// Keeps the best stars and everything collected so far
		public void SaveNormalModeVictory(int level, int stars, bool mapCollected, int relicsCollected, int relicCount) {
			LevelData data = LevelData[level];
			if (stars > data.Stars) {
				data.Stars = stars;
			}
			data.MapCollected |= mapCollected;
			if (relicsCollected > data.RelicsCollected) {
				data.RelicsCollected = relicsCollected;
			}
			data.RelicCount = relicCount;
		}
	}
}
