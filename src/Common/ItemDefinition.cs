namespace Dig.Common {
	/// <summary>
	/// One item of the item bar.
	/// </summary>
	public class ItemDefinition {

		public int DiamondCost;
		public string ShortName;
		public float Cooldown;
		public string IconName;
	}
}
