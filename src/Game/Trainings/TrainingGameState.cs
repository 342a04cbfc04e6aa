/*
 * Lists training game states; None is 0 and later members count up from 1.
 */
namespace Assets.Scripts.Game.Trainings
{
	public enum TrainingGameState
	{
		None = 0,
		StartGame,
		Loading,
		EndLoading,
		Game,
		Unloading
	}
}
