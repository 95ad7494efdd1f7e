namespace Dig.Common
{
	/// <summary>
	/// The blocks of ten levels that GetLevel picks from.
	/// </summary>
	public static partial class LevelDefinitions
	{
		// Levels 1 to 10: the tutorials bring in the Ice and Fire towers first, then Lightning,
		// Earth and the support towers on level 3, and traps on level 5
		static LevelDefinition GetLevel_00( int levelNumber )
		{
			return new LevelDefinition( levelNumber,
				levelNumber < 3 ? "Y,Y,N,N" : "Y,Y,Y,Y",
				levelNumber < 3 ? "N,N,N,N" : "Y,Y,Y,Y",
				levelNumber < 5 ? "N,N,N,N" : "Y,Y,Y,Y" );
		}

		static LevelDefinition GetLevel_01( int levelNumber )
		{
			return new LevelDefinition( levelNumber, "Y,Y,Y,Y", "Y,Y,Y,Y", "Y,Y,Y,Y" );
		}

		static LevelDefinition GetLevel_02( int levelNumber )
		{
			return new LevelDefinition( levelNumber, "Y,Y,Y,Y", "Y,Y,Y,Y", "Y,Y,Y,Y" );
		}

		static LevelDefinition GetLevel_03( int levelNumber )
		{
			return new LevelDefinition( levelNumber, "Y,Y,Y,Y", "Y,Y,Y,Y", "Y,Y,Y,Y" );
		}

		static LevelDefinition GetLevel_04( int levelNumber )
		{
			return new LevelDefinition( levelNumber, "Y,Y,Y,Y", "Y,Y,Y,Y", "Y,Y,Y,Y" );
		}

		static LevelDefinition GetLevel_05( int levelNumber )
		{
			return new LevelDefinition( levelNumber, "Y,Y,Y,Y", "Y,Y,Y,Y", "Y,Y,Y,Y" );
		}
	}
}
