/*
 * Base for a single mission goal: a localized description plus a Result score that StartGame
 * clears to zero before each race.
 */
namespace Assets.Scripts.Missions.MissionItems
{
    public abstract class BaseMissionItem
    {
        public string Description { get; protected set; }
        public float Result { get; protected set; }
        
        protected BaseMissionItem()
        {
        }

        public virtual void StartGame()
        {
            Result = 0;
        }

        public abstract void CreateDescription();
    }
}
