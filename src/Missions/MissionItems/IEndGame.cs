/*
 * Contract for mission items that compute their result from an IGameInfo when a game ends.
 */
namespace Assets.Scripts.Missions.MissionItems
{
	public interface IEndGame
	{
		void EndGame(IGameInfo gameInfo);
	}
}
