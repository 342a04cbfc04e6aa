/*
 * Scores one game by how many stores of one color reached one unload point, as a share of the
 * required count. Unlike the global variant, it reads and saves no progress between games.
 */
using System.Linq;
using Assets.Scripts.Game;
using SmartLocalization;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
	public class LongCargoTransportationColorStore : BaseMissionItem, IEndGame
	{
		private readonly int _count;
		private readonly int _indexUnload;
		private readonly StoreColor _color;

		public LongCargoTransportationColorStore(int indexUnload ,int count, StoreColor color)
		{
			_indexUnload = indexUnload;
			_count = count;
			_color = color;
		}

		public override void CreateDescription()
		{
			var color = LanguageManager.Instance.GetTextValue(_color.GetStringKey());
			var title = LanguageManager.Instance.GetTextValue("MissionsSecondary.LongCargoTransportationColorStore");
			// The unload index is shown one-based, so index 0 is displayed as 1.
			Description = string.Format(title, _count, color, _indexUnload + 1);
		}

		public void EndGame(IGameInfo gameInfo)
		{
			var count = gameInfo.CountCargoItemsDelivered[_indexUnload].Count(c => c.Color == _color);
			// Not clamped: delivering 6 matching stores against a count of 4 gives Result 1.5.
			Result = (float)count / _count;
		}
	}
}
