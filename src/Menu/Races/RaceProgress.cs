/*
 * Byte bit flags, one per star; OpenStarAll is 4 | 8 | 16 = 28, the bits of stars 3 to 5.
 */
using System;

namespace Assets.Scripts.Menu.Races
{
	[Flags]
	public enum RaceProgress : byte
	{
		None = 0,
		OpenStar1 = 1 << 0,
		OpenStar2 = 1 << 1,
		OpenStar3 = 1 << 2,
		OpenStar4 = 1 << 3,
		OpenStar5 = 1 << 4,
		OpenStarAll = OpenStar3 | OpenStar4 | OpenStar5,
	} 

	
}
