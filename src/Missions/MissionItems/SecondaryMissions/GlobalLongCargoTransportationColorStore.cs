/*
 * Tracks a secondary mission that accumulates, across games, how many stores of one color reached
 * one unload point. Progress is kept per season in a Base64 string from Configuration, where byte
 * raceId holds this mission's count. The constructor loads that byte; EndGame adds this game's
 * matching deliveries, clamps to the target, writes the byte back and rebuilds the description.
 */
using System;
using System.Linq;
using Assets.Scripts.Game;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
	public class GlobalLongCargoTransportationColorStore :BaseMissionItem, IEndGame
	{
		private readonly int _seasonId;
		private readonly int _target;
		private readonly int _raceId;
		private readonly int _indexUnload;
		private readonly StoreColor _color;
		private int _current = 0;

		public GlobalLongCargoTransportationColorStore(int target, int indexUnload, StoreColor color, int seasonId, int raceId)
		{
			_raceId = raceId;
			_seasonId = seasonId;
			_target = target;
			_indexUnload = indexUnload;
			_color = color;
			var value = Configuration.GetRacesTaskValue(seasonId);
			var bytes = Convert.FromBase64String(value);
			_current = bytes[raceId];
		}

		public override void CreateDescription()
		{
			var color = SmartLocalization.LanguageManager.Instance.GetTextValue(_color.GetStringKey());
			var title = SmartLocalization.LanguageManager.Instance.GetTextValue("MissionsSecondary.GlobalLongCargoTransportationColorStore");
			Description = String.Format(title, _target, color, _indexUnload + 1, _current);
		}

		public void EndGame(IGameInfo gameInfo)
		{
			// Counts only stores of the mission color at this unload point; with none, the method
			// returns before Result or the saved byte change.
			var count = gameInfo.CountCargoItemsDelivered[_indexUnload].Count(c => c.Color == _color);
			if (count <= 0) return;

			_current += count;
			if (_current > _target) _current = _target;
			// Example: target 10, saved 8, delivered 5 gives 13, clamped to 10, so Result is 1.0.
			Result = (float)_current / _target;

			// Reloads the string instead of reusing the constructor's bytes and changes only this
			// race's slot, so other slots written since are kept.
			var value = Configuration.GetRacesTaskValue(_seasonId);
			var bytes = Convert.FromBase64String(value);
			bytes[_raceId] = (byte) _current;
			Configuration.SetRacesTaskValue(_seasonId, Convert.ToBase64String(bytes));

			CreateDescription();
		}
	}
}
