/*
 * Scores a secondary mission on total time in the air across a whole race, as a share of the
 * required time. UpdateGame adds each finished jump to a running total, using changes in IsFly to
 * mark takeoff and landing, and EndGame divides the total by the required seconds. With 5 seconds
 * required, jumps of 1.5 and 2.5 seconds give 0.8.
 */
namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
    public class FlightDurationByRace : BaseMissionItem, IUpdateGame, IEndGame
    {
        private readonly float _flySeconds;
        private double _startFly;
        private bool _isFly;
        private double _allFlySeconds;

        public FlightDurationByRace(float flySeconds)
        {
            _flySeconds = flySeconds;
        }

        public override void CreateDescription()
        {
            Description = string.Format("Провести в воздухе больше {0:0.##} сек.", _flySeconds);
        }


        public override void StartGame()
        {
            base.StartGame();
            _isFly = false;
            // The total is cleared here, so each race starts counting from zero.
            _allFlySeconds = 0;
            _startFly = 0;
        }

        public void UpdateGame(IGameInfo gameInfo)
        {
            // если в прыжке не было - значит прыжок только начался
            if (!_isFly && gameInfo.IsFly)
            {
                _startFly = gameInfo.GameTime;
            }
            // если в прыжке был и прыжок закончился
            else if (_isFly && !gameInfo.IsFly)
            {
                var time = gameInfo.GameTime;
                // Adds the jump's length to the total; each jump is counted once, on landing.
                _allFlySeconds += time - _startFly;
                _startFly = 0;
            }

            _isFly = gameInfo.IsFly;
        }

        public void EndGame(IGameInfo gameInfo)
        {
            // Handles a landing first seen in the EndGame snapshot, which UpdateGame never
            // received.
            if (_isFly && !gameInfo.IsFly)
            {
                var time = gameInfo.GameTime;
                _allFlySeconds += time - _startFly;
                _startFly = 0;
            }
            // The sum of all jumps is not capped, so Result can be above 1.
            Result = (float)_allFlySeconds / _flySeconds;
        }
    }
}
