/*
 * Scores the main speed mission by race time against three limits, tested in order so the first
 * limit reached wins. A race without any delivered cargo always scores 0. With limits 60, 90 and
 * 120 seconds, a finish in 75 seconds gives 0.667 and one in 130 seconds gives 0.
 */
using System.Linq;

namespace Assets.Scripts.Missions.MissionItems.MainMissions
{
    public class SpeedTransportation : BaseMissionItem, IEndGame
    {
        private readonly double _timeSec1;
        private readonly double _timeSec2;
        private readonly double _timeSec3;

        public SpeedTransportation(double timeSec1, double timeSec2, double timeSec3)
        {
            _timeSec1 = timeSec1;
            _timeSec2 = timeSec2;
            _timeSec3 = timeSec3;
        }

        public override void CreateDescription()
        {
            Description = SmartLocalization.LanguageManager.Instance.GetTextValue("MissionsMain.SpeedTransportation");
        }

        public void EndGame(IGameInfo gameInfo)
        {
            Result = 0;
            var count = gameInfo.CountCargoItemsDelivered.Sum(s => s.Count);
            // Result was already set to 0 above, so returning here leaves a zero score.
            if (count <= 0) return;
            // Each comparison includes its limit, so finishing in exactly 60 of 60 seconds still
            // gives 1.
            if (_timeSec1 >= gameInfo.GameTime)
                Result = 1;
            else if (_timeSec2 >= gameInfo.GameTime)
                Result = 0.667f;
            else if (_timeSec3 >= gameInfo.GameTime)
                Result = 0.333f;
        }
    }
}
