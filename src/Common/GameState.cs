namespace Dig.Common {
	/// <summary>
	/// The state of the level being played.
	/// </summary>
	public class GameState {

		// Towers of each castle, as the build screen tells them
		static readonly int[] CastleTowerCount = { 10, 8, 7 };

		public LevelDefinition LevelDefinition;

		public bool Paused;
		public float SpeedModifier = 1;

		public Utils.EnemyType NewlySeenEnemy;
		public int NewlySeenEnemyLevel = 1;

		public int TowersRemaining;
		public int TowersRemainingMax;

		public bool MapAlreadyCollected;
		public bool MapCollected;

		public bool RelicMode;
		public int RelicsCollected;
		public int RelicCount;

		public int DiamondsMined;

		public GameState(LevelDefinition levelDefinition) {
			LevelDefinition = levelDefinition;
			TowersRemainingMax = CastleTowerCount[Utils.GetSelectedCastle()];
			TowersRemaining = TowersRemainingMax;
		}
	}
}
