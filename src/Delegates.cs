/*
 * Declares callback delegates that pass a new float or int value.
 */
namespace Assets.Scripts
{
	public delegate void ChangeFloatValue(float newValue);
	public delegate void ChangeValue(int newValue);
}
