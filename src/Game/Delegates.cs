/*
 * Declares FinishedStore, a void delegate that takes one Store argument.
 */
namespace Assets.Scripts.Game
{
	public delegate void FinishedStore(Store store);
}
