/*
 * Declares audio, swipe and loading-scene enums; None is zero in each.
 */
namespace Assets.Scripts.Common
{
	public enum AudioState
	{
		None = 0,
		Menu = 1,
		Game = 2
	}
	
	public enum Swipe
	{
		None,
		Up,
		Down,
		Left,
		Right
	}

	public enum LoadingScene
	{
		None,
		Menu,
		Game
	}
}
