/*
 * Maps a season and race index to the car ids allowed in that race: cars 0 to 9, or only car 3
 * where a single id is listed.
 */
using System;

namespace Assets.Scripts.GlobalSettings
{
	public static class CarsForRace
	{
		private static readonly int[] AllCars = new[] {0,1,2,3,4,5,6,7,8,9 };

		/// <summary>
		/// Every AllCars entry is the same array instance, so changing one returned array changes
		/// it for every race that shares it.
		/// </summary>
		public static int[][] SupportsCarsBySeason0 =
		{
			AllCars, AllCars, AllCars, AllCars, AllCars, AllCars,
			AllCars, AllCars, AllCars, AllCars, AllCars, new []{3},
		};

		/// <summary>
		/// There are 12 races in season 0, 15 in season 1 and 18 in season 2.
		/// </summary>
		public static int[][] SupportsCarsBySeason1 =
		{
			AllCars, AllCars, AllCars, new []{3},
			AllCars, AllCars, AllCars,
			AllCars, AllCars, AllCars, new []{3},
			AllCars, AllCars, AllCars, new []{3},
		};

		public static int[][] SupportsCarsBySeason2 =
		{
			AllCars, AllCars, new []{3},
			AllCars, AllCars, AllCars, AllCars,
			AllCars, AllCars, AllCars, AllCars,
			AllCars, AllCars, AllCars, AllCars,
			AllCars, AllCars, AllCars,
		};


		public static int[] GetCarForRace(int seasonId, int raceId)
		{
			// An out-of-range raceId throws from the array access. An unlisted season reaches the
			// throw below.
			switch (seasonId)
			{
				case 0: return SupportsCarsBySeason0[raceId];
				case 1: return SupportsCarsBySeason1[raceId];
				case 2: return SupportsCarsBySeason2[raceId];
			}

			throw new IndexOutOfRangeException("SeasonId: " + seasonId);
		}
	}
}
