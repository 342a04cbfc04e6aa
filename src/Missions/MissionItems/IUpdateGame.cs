/*
 * Contract for mission items that read IGameInfo on game updates.
 */
namespace Assets.Scripts.Missions.MissionItems
{
	public interface IUpdateGame
	{
		void UpdateGame(IGameInfo gameInfo);
	}
}
