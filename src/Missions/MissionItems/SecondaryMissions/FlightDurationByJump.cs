/*
 * Scores a secondary mission on the longest single jump, as a share of the required time.
 * UpdateGame watches IsFly change from one call to the next, which marks the start and end of each
 * jump; on landing the duration is divided by the required seconds and kept only when higher than
 * the best so far. With 2 seconds required, a jump from 10.0 to 13.0 gives 1.5.
 */
namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
    public class FlightDurationByJump : BaseMissionItem, IUpdateGame
    {
        private readonly float _flySeconds;
        private double _startFly;
        private bool _isFly;

        public FlightDurationByJump(float flySeconds)
        {
            _flySeconds = flySeconds;
        }

        public override void CreateDescription()
        {
            // The format {0:0.##} prints at most two decimals, so 2.5 shows as "2.5".
            Description = string.Format("Выполнить прыжок больше {0:0.##} сек.", _flySeconds);
        }

        public override void StartGame()
        {
            base.StartGame();
            // Clearing the airborne flag stops a jump from an earlier race from carrying over into
            // this one.
            _isFly = false;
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
                var result = (time - _startFly) / _flySeconds;
                if (result > Result) Result = (float)result;
                _startFly = 0;
            }

            // Stored last, so the next call can compare it against the new airborne state.
            _isFly = gameInfo.IsFly;
        }
    }
}
