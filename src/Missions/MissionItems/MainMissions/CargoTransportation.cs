/*
 * Scores the main cargo mission as the share of all cargo items delivered, summed over every
 * checkpoint; 6 delivered out of 8 gives 0.75.
 */
using System.Linq;
using SmartLocalization;

namespace Assets.Scripts.Missions.MissionItems.MainMissions
{
    public class CargoTransportation : BaseMissionItem, IEndGame
    {
        public CargoTransportation()
        {
        }

        public override void CreateDescription()
        {
            Description = LanguageManager.Instance.GetTextValue("MissionsMain.CargoTransportation");
        }

        public void EndGame(IGameInfo gameInfo)
        {
            var count = gameInfo.CountCargoItemsDelivered.Sum(s => s.Count);
            // The cast to float keeps integer division from truncating the ratio to 0.
            Result = (float)count / gameInfo.CountCargoItems;
        }
    }
}
