namespace Dig.Common {
	/// <summary>
	/// The best result of one level.
	/// </summary>
	public class LevelData {

		public int Stars;
		public bool MapCollected;
		public int RelicsCollected;
		public int RelicCount;
	}
}
