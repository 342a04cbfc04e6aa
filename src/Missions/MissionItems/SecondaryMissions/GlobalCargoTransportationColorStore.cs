/*
 * Scores a secondary mission that counts cargo of one store colour across several races toward one
 * target. Progress is kept as one byte per race in a Base64 string stored per season. The
 * constructor loads this race's saved count, and EndGame adds only the matching deliveries from
 * this race, caps them at the target, saves the result and rebuilds the description. The
 * description fills in the target, the localized colour name and the current count, in that order.
 */
using System;
using System.Linq;
using Assets.Scripts.Game;
using SmartLocalization;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
    public class GlobalCargoTransportationColorStore : BaseMissionItem, IEndGame
    {
        private readonly int _seasonId;
        private readonly int _target;
        private readonly int _raceId;
        private readonly StoreColor _color;
        private int _current;

        public GlobalCargoTransportationColorStore(int target, StoreColor color, int seasonId, int raceId)
        {
            _raceId = raceId;
            _seasonId = seasonId;
            _target = target;
            _color = color;
            var previousResult = Convert.FromBase64String(Configuration.GetRacesTaskValue(seasonId));
            // Loaded once here, so the description first shows the count from before this race.
            _current = previousResult[raceId];
        }

        public override void CreateDescription()
        {
            var lm = LanguageManager.Instance;
            var color = lm.GetTextValue(_color.GetStringKey());
            var s = LanguageManager.Instance.GetTextValue("MissionsSecondary.GlobalCargoTransportationColorStore");
            Description = string.Format(s, _target, color, _current);
        }

        public void EndGame(IGameInfo gameInfo)
        {
            // Only delivered items whose Color equals the mission's colour count, summed over all
            // checkpoints.
            var count = gameInfo.CountCargoItemsDelivered.Sum(s => s.Count(c => c.Color == _color));
            // With no matching deliveries, neither Result nor the stored value changes.
            if (count <= 0) return;
            _current += count;
            // With a target of 20, a saved 18 and 4 matching items, the total of 22 is held at 20
            // and Result becomes 1.
            if (_current > _target)
                _current = _target;
            Result = (float)_current / _target;
            // The season string is read again just before writing, so only this race's byte is
            // replaced.
            var previousResult = Convert.FromBase64String(Configuration.GetRacesTaskValue(_seasonId));
            previousResult[_raceId] = (byte)_current;
            Configuration.SetRacesTaskValue(_seasonId, Convert.ToBase64String(previousResult));
            // Rebuilt so the updated count appears in the description text.
            CreateDescription();
        }
    }
}
