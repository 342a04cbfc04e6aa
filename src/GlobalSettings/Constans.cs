/*
 * Shared constants, including the local-time epoch from which DayBonusSettings counts days.
 */
using System;

namespace Assets.Scripts.GlobalSettings
{
	public static class Constans
	{
		public const float PetrolValueMax = 1000f;

		public static readonly DateTime StartDate = new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Local);

		public static readonly Int32 DelayShowRateUpByCountRace = 6;
	}
}
