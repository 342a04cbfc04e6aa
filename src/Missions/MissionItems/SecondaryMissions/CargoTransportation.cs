/*
 * Scores a secondary mission as delivered cargo, summed over all checkpoints, divided by a fixed
 * count. The ratio is not capped, so 6 delivered against a count of 4 gives 1.5.
 */
using System.Linq;
using SmartLocalization;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
    public class CargoTransportation : BaseMissionItem, IEndGame
    {
        private readonly int _countItems;

        public CargoTransportation(int countItems)
        {
            _countItems = countItems;
        }

        public override void CreateDescription()
        {
            var s = LanguageManager.Instance.GetTextValue("MissionsSecondary.CargoTransportation");
            Description = string.Format(s, _countItems);
        }

        public void EndGame(IGameInfo gameInfo)
        {
            var count = gameInfo.CountCargoItemsDelivered.Sum(s => s.Count);
            // The cast to float keeps integer division from truncating the ratio.
            Result = (float)count / _countItems;
        }
    }
}
