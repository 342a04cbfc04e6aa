/*
 * Holds the application's version string as a compile-time constant.
 */
namespace Assets.Scripts
{
	public static class AppVersion
	{
		public const string Version = "v1.0-271-gcb3116a";
	}
}
