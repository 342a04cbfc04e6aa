/*
 * Passes a game that delivered at least one item anywhere and whose GameTime did not exceed the
 * set time limit.
 */
using System.Linq;
using SmartLocalization;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
	public class SpeedTransportation : BaseMissionItem, IEndGame
	{
		private readonly double _timeSec;

		public SpeedTransportation(double timeSec)
		{
			_timeSec = timeSec;
		}

		public override void CreateDescription()
		{
			var title = LanguageManager.Instance.GetTextValue("MissionsSecondary.SpeedTransportation");
			Description = string.Format(title, _timeSec);
		}

		public void EndGame(IGameInfo gameInfo)
		{
			Result = 0;
			var count = gameInfo.CountCargoItemsDelivered.Sum(s => s.Count);
			if (count <= 0) return;
			// Inclusive check: a limit of 120 with GameTime 120 gives Result 1.
			if (_timeSec >= gameInfo.GameTime)
			{
				Result = 1;
			}
		}
	}
}
