namespace Dig.Common {
	/// <summary>
	/// Damage, range, fire rate and cost of each tower at upgrade levels 1 to 3. The real values
	/// are not in the source: these are placeholders.
	/// </summary>
	public static class TowerStats {

		// Level 1 damage, range, fire rate and cost, in TowerType order
		static readonly float[,] Level1 = {
			{ 10, 120, 1.0f, 50 }, { 8, 120, 1.0f, 70 }, { 14, 200, 0.6f, 80 },
			{ 12, 110, 1.0f, 60 }, { 6, 100, 3.0f, 80 }, { 20, 110, 0.5f, 90 },
			{ 11, 120, 1.0f, 70 }, { 9, 120, 1.0f, 90 }, { 25, 130, 0.4f, 100 },
			{ 15, 100, 0.8f, 70 }, { 12, 100, 0.8f, 90 }, { 10, 100, 0.6f, 100 },
		};

		// Each upgrade adds half of level 1's damage, a tenth of its range, a fifth of its fire
		// rate, and costs as much again; range and fire rate are worked in decimal so that they read
		// as plain numbers
		public static float Damage(Utils.TowerType tower, int level) {
			return Level1[(int)tower, 0] * (1 + 0.5f * (level - 1));
		}

		public static float Range(Utils.TowerType tower, int level) {
			return (float)((decimal)Level1[(int)tower, 1] * (1 + 0.1m * (level - 1)));
		}

		public static float FireRate(Utils.TowerType tower, int level) {
			return (float)((decimal)Level1[(int)tower, 2] * (1 + 0.2m * (level - 1)));
		}

		public static float Cost(Utils.TowerType tower, int level) {
			return Level1[(int)tower, 3] * level;
		}
	}
}
