/*
 * Declares Completed, a parameterless void delegate type for callbacks.
 */
namespace Assets.Scripts.Common
{
	public delegate void Completed();
}
