/*
 * Counts, across games of a season, those in which at least one store was delivered to any unload
 * point. The count lives in byte raceId of the season's Base64 task value from Configuration; the
 * constructor loads it, and EndGame adds one per qualifying game, clamps to the target, saves the
 * byte and refreshes the description.
 */
using System;
using System.Linq;
using Assets.Scripts.Game;
using SmartLocalization;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
	public class GlobalNumberOfSuccessfulRaces :BaseMissionItem, IEndGame
	{
		private readonly int _seasonId;
		private readonly int _target;
		private readonly int _raceId;
		private int _current;

		public GlobalNumberOfSuccessfulRaces(int target, int seasonId,int raceId)
		{
			_raceId = raceId;
			_seasonId = seasonId;
			_target = target;
			var value = Configuration.GetRacesTaskValue(seasonId);
			var bytes = Convert.FromBase64String(value);
			_current = bytes[raceId];
		}

		public override void CreateDescription()
		{
			var title = LanguageManager.Instance.GetTextValue("MissionsSecondary.GlobalNumberOfSuccessfulRaces");
			Description = String.Format(title, _target, _current);
		}

		public void EndGame(IGameInfo gameInfo)
		{
			// Sums deliveries over all unload points; a game with none is not counted and leaves
			// Result unchanged.
			var count = gameInfo.CountCargoItemsDelivered.Sum(s => s.Count);
			if (count <= 0) return;
			_current++;
			if (_current > _target) _current = _target;
			// Example: target 5 and a saved count of 2 become 3, so Result is 0.6.
			Result = (float)_current / _target;

			var value = Configuration.GetRacesTaskValue(_seasonId);
			var bytes = Convert.FromBase64String(value);
			bytes[_raceId] = (byte)_current;
			Configuration.SetRacesTaskValue(_seasonId, Convert.ToBase64String(bytes));

			CreateDescription();
		}
	}
}
