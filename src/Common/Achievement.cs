/*
 * Each achievement is a title and description term plus a goal count. Progress is computed again
 * from Utils.playerSave.LevelData on every read and nothing is stored, so a saved victory counts
 * at once.
 */
using System.Linq;

namespace Dig.Common {
	/// <summary>
	/// One achievement: its terms, and a goal whose progress is read from the saved progress.
	/// </summary>
	public class Achievement {

		public enum GoalType { LevelsWon, Stars, Maps, Relics }

		public string TitleTerm;
		public string DescriptionTerm;
		public GoalType Goal;
		public int GoalCount;

		public Achievement(string name, GoalType goal, int goalCount) {
			TitleTerm = "Achievement/" + name + "_Title";
			DescriptionTerm = "Achievement/" + name + "_Desc";
			Goal = goal;
			GoalCount = goalCount;
		}

		/// <summary>
		/// Relics is the default branch, so any goal not listed counts relics. For example, levels
		/// with 3, 2 and 0 stars give 2 for LevelsWon and 5 for Stars.
		/// </summary>
		public int Progress {
			get {
				switch (Goal) {
				case GoalType.LevelsWon:
					return Utils.playerSave.LevelData.Count(level => level.Stars > 0);
				case GoalType.Stars:
					return Utils.playerSave.LevelData.Sum(level => level.Stars);
				case GoalType.Maps:
					return Utils.playerSave.LevelData.Count(level => level.MapCollected);
				default:
					return Utils.playerSave.LevelData.Sum(level => level.RelicsCollected);
				}
			}
		}

		public bool Completed {
			get { return Progress >= GoalCount; }
		}
	}
}
