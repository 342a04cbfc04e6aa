/*
 * Read-only game data for mission checks; CountCargoItemsDelivered holds one list of delivered
 * stores per unload point, which missions index by unload number.
 */
using System.Collections.Generic;
using Assets.Scripts.Game;

namespace Assets.Scripts.Missions.MissionItems
{
	public interface IGameInfo
	{
		bool IsFly { get; }
		double GameTime { get; }
		int CountCargoItems { get; }
		List<List<Store>> CountCargoItemsDelivered { get; }
		int CarId { get; }
	}
}
