/*
 * Passes a game when at least one item was delivered to the unload point at _indexUnload, setting
 * Result to 1, otherwise 0; the description shows that index one-based.
 */
using SmartLocalization;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
	public class LongDistanceTansportation : BaseMissionItem,IEndGame
	{
		private readonly int _indexUnload;

		public LongDistanceTansportation(int indexUnload)
		{
			_indexUnload = indexUnload;
		}

		public override void CreateDescription()
		{
			var title = LanguageManager.Instance.GetTextValue("MissionsSecondary.LongDistanceTansportation");
			Description = string.Format(title, _indexUnload + 1);
		}

		public void EndGame(IGameInfo gameInfo)
		{
			// Reset first so a Result from an earlier call never carries over.
			Result = 0;
			if (gameInfo.CountCargoItemsDelivered[_indexUnload].Count > 0)
			{
				Result = 1;
			}
		}
	}
}
