/*
 * Car parts whose numbers serve as part indices for CarSpecificationHelper.Get; Any (0) stands for
 * any of them.
 */
namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
	public enum CarPart
	{
		Any = 0,
		Body = 5,
		Cabin = 6,
		Wheel = 7
	}
}
