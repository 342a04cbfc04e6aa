/*
 * Scores a secondary mission that requires a given graffiti on the car. EndGame compares the
 * graffiti key stored for the car with the expected key and gives 1 or 0. Only key 1 has a display
 * name, so a description for any other key throws ArgumentOutOfRangeException.
 */
using System;
using Assets.Scripts.Helper;
using SmartLocalization;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
    public class CarWithGraffiti : BaseMissionItem, IEndGame
    {
        private readonly int _graffitiKey;

        public CarWithGraffiti(int graffitiKey)
        {
            _graffitiKey = graffitiKey;
        }

        public override void CreateDescription()
        {
            var s = LanguageManager.Instance.GetTextValue("MissionsSecondary.CarWithGraffiti");
            Description = string.Format(s, GetGraffitiName(_graffitiKey));
        }

        private string GetGraffitiName(int graffitiKey)
        {
            switch (graffitiKey)
            {
                case 1:
                    return LanguageManager.Instance.GetTextValue("GraffitiName.Graffiti1");
                default:
                    throw new ArgumentOutOfRangeException("graffitiKey");
            }
        }

        public void EndGame(IGameInfo gameInfo)
        {
            // The graffiti key comes from the same per-car store as the colours, under its own
            // index.
            var graffitiKey = CarSpecificationHelper.Get(gameInfo.CarId, CarSpecificationHelper.DesignGraffitiKey);
            Result = graffitiKey == _graffitiKey ? 1 : 0;
        }
    }
}
