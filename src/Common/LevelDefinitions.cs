/*
 * Builds a GameState for a level number by choosing one of six level groups by numeric range, then
 * applying fixed lock settings before wrapping the definition.
 */
using UnityEngine;

namespace Dig.Common
{
	public static partial class LevelDefinitions
	{
		public static GameState GetLevel( int levelNumber )
		{
			LevelDefinition level = null;
			
			// Ranges are tested in ascending order, so 15 goes to GetLevel_01, and every number
			// above 50, with no upper limit, goes to GetLevel_05.
			if ( levelNumber <= 10 ) {
				level = GetLevel_00( levelNumber );
			} else if ( levelNumber <= 20 ) {
				level = GetLevel_01( levelNumber );
			} else if ( levelNumber <= 30 ) { 
				level = GetLevel_02( levelNumber );
			} else if ( levelNumber <= 40 ) {
				level = GetLevel_03( levelNumber );
			} else if ( levelNumber <= 50 ) {
				level = GetLevel_04( levelNumber );
			} else {
				level = GetLevel_05( levelNumber );
			}

			level.SetLocks( "Y,Y,Y,Y", "Y,Y,Y,Y", "Y,Y,Y,Y" );

			return new GameState( level );
		}
	}
}
