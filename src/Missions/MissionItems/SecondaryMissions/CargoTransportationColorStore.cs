/*
 * Scores a secondary mission counting only delivered cargo whose store colour matches the required
 * one. Matches are summed over all checkpoints and divided by the required count; with a count of
 * 5, three matching items give 0.6. The description fills in the count and the localized colour
 * name.
 */
using System.Linq;
using Assets.Scripts.Game;
using SmartLocalization;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
    public class CargoTransportationColorStore : BaseMissionItem, IEndGame
    {
        private readonly int _count;
        private readonly StoreColor _color;

        public CargoTransportationColorStore(int count, StoreColor color)
        {
            _count = count;
            _color = color;
        }

        public override void CreateDescription()
        {
            // The colour's text key comes from the StoreColor value itself and is then localized.
            var color = LanguageManager.Instance.GetTextValue(_color.GetStringKey());
            var s = LanguageManager.Instance.GetTextValue("MissionsSecondary.CargoTransportationColorStore");
            Description = string.Format(s, _count, color);
        }

        public void EndGame(IGameInfo gameInfo)
        {
            var count = gameInfo.CountCargoItemsDelivered.Sum(s => s.Count(c => c.Color == _color));
            Result = (float)count / _count;
        }
    }
}
