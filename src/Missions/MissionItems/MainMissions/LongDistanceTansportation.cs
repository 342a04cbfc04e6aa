/*
 * Scores the main distance mission by the furthest checkpoint reached with cargo.
 * CountCargoItemsDelivered needs at least three entries, the first, any middle ones and the last,
 * and fewer throws. Delivering at the last checkpoint gives 1, at any middle one 0.667, at only
 * the first 0.333, and nothing gives 0.
 */
using System;

namespace Assets.Scripts.Missions.MissionItems.MainMissions
{
    public class LongDistanceTansportation : BaseMissionItem, IEndGame
    {
        public LongDistanceTansportation()
        {
        }

        public override void CreateDescription()
        {
            Description = SmartLocalization.LanguageManager.Instance.GetTextValue("MissionsMain.LongDistanceTansportation"); 
        }

        public void EndGame(IGameInfo gameInfo)
        {
            var countCheckpoints = gameInfo.CountCargoItemsDelivered.Count;
            if(countCheckpoints<3)
                throw new IndexOutOfRangeException("Incorect CountCargoItemsDelivered: " + countCheckpoints);
            if (gameInfo.CountCargoItemsDelivered[countCheckpoints-1].Count > 0)
                Result = 1;
            else
            {
                // Only middle entries are checked; with counts [2,0,1,0] the last is empty, index
                // 2 is not, so Result is 0.667.
                for (int i = 1; i < countCheckpoints-1; i++)
                {
                    if (gameInfo.CountCargoItemsDelivered[i].Count > 0)
                    {
                        Result = 0.667f;
                        return;
                    }
                }
                if (gameInfo.CountCargoItemsDelivered[0].Count > 0)
                    Result = 0.333f;
                else
                    Result = 0;
            }
        }
    }
}
