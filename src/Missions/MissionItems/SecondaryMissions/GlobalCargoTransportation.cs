/*
 * Scores a secondary mission that counts cargo across several races toward one target. Progress is
 * kept as one byte per race in a Base64 string stored per season. The constructor reads the saved
 * amount for this race, and EndGame adds this race's deliveries, caps them at the target, saves
 * the new value and rebuilds the description to show it.
 */
using System;
using SmartLocalization;
using System.Linq;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
    public class GlobalCargoTransportation : BaseMissionItem, IEndGame
    {
        private readonly int _seasonId;
        private readonly int _target;
        private readonly int _raceId;
        private int _current;

        public GlobalCargoTransportation(int target, int seasonId, int raceId)
        {
            _raceId = raceId;
            _seasonId = seasonId;
            _target = target;
            var previousResult = Convert.FromBase64String(Configuration.GetRacesTaskValue(seasonId));
            // The saved progress is read once here, so the description shows the amount from
            // before this race.
            _current = previousResult[raceId];
        }

        public override void CreateDescription()
        {
            var s = LanguageManager.Instance.GetTextValue("MissionsSecondary.GlobalCargoTransportation");
            Description = string.Format(s, _target, _current);
        }

        public void EndGame(IGameInfo gameInfo)
        {
            var count = gameInfo.CountCargoItemsDelivered.Sum(s => s.Count);
            // With nothing delivered, the stored value and Result are left untouched.
            if (count <= 0) return;
            _current += count;
            // With a target of 50, a saved 45 and 8 delivered, the total of 53 is held at 50 and
            // Result becomes 1.
            if (_current > _target)
                _current = _target;
            Result = (float)_current / _target;
            // The season string is read again before writing, so only this race's byte changes and
            // the others keep their stored values.
            var previousResult = Convert.FromBase64String(Configuration.GetRacesTaskValue(_seasonId));
            previousResult[_raceId] = (byte)_current;
            Configuration.SetRacesTaskValue(_seasonId, Convert.ToBase64String(previousResult));
            // Rebuilt so the description shows the new running total.
            CreateDescription();
        }
    }
}
