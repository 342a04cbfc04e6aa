/*
 * Declares map, load, unload, store color and game UI enums; MapType starts Map_1 at 0, while
 * Menu.Races.Map reserves 0 for None, so the same map differs by one.
 */
using System;

namespace Assets.Scripts.Game
{
	[Serializable]
	public enum MapType
	{
		Map_1 = 0,
		Map_2 = 1,
		Map_3 = 2,
		Map_4 = 3,
		Map_5 = 4,
		Map_6 = 5,
		Map_7 = 6
	}

	[Serializable]
	public enum LoadType
	{
		Load_0 = 0,
		Load_1 = 1
	}

	[Serializable]
	public enum UnloadType
	{
		Unload_0 = 0,
		Unload_1 = 1
	}

	
	[Serializable]
	public enum StoreColor
	{
		None,
		Blue,
		Purple,
		Yellow,
		Green,
		Red,
	}

	public enum GameUIState
	{
		Game,
		PauseMenu,
		EndGame
	}
}
