/*
 * Enumerates three scroll states, with None as the zero default.
 */
namespace Assets.Scripts.Controls
{
	public enum ScrollState
	{
		None,
		Lerp,
		Drag
	}
}
