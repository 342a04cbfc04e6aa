/*
 * Declares map and race mode enums; both reserve 0 for None, so Map_1 through Map_7 are 1 to 7.
 */
namespace Assets.Scripts.Menu.Races
{
	public enum Map
	{
		None = 0,
		Map_1 = 1,
		Map_2 = 2,
		Map_3 = 3,
		Map_4 = 4,
		Map_5 = 5,
		Map_6 = 6,
		Map_7 = 7
	}

	public enum Mode
	{
		None = 0,
		Punch = 1,
		Trucker = 2,
		ExpressDelivery = 3,
		AccurateShipping = 4,
		WaterCarrier = 5
	}
}
