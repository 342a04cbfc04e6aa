/*
 * Declares delegates for a training state change and a training success.
 */
namespace Assets.Scripts.Game.Trainings
{
	public delegate void ChangeState(TrainingGameState state);
	public delegate void TrainingSuccess();
}
