/*
 * Holds a fixed table of five price rate factors, indexed from zero.
 */
namespace Assets.Scripts.GlobalSettings
{
	public static class CharacteristicsSettings
	{
		public static readonly float[] RatePrice = {1.1f, 0.95f, 0.65f, 0.25f, 0.85f};

	}
}
