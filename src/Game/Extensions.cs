/*
 * Turns a StoreColor into the localization key for its name; for example, Blue gives "Color.Blue".
 * Any value outside the five handled members, such as an integer cast to StoreColor, throws
 * ArgumentOutOfRangeException naming the color parameter.
 */
using SmartLocalization;

namespace Assets.Scripts.Game
{
    public static class Extensions {
        public static string GetStringKey(this StoreColor color) {
            switch (color) {
                case StoreColor.Blue:
                    return "Color.Blue";
                case StoreColor.Purple:
                    return "Color.Purple";
                case StoreColor.Yellow:
                    return "Color.Yellow";
                case StoreColor.Green:
                    return "Color.Green";
                case StoreColor.Red:
                    return "Color.Red";
                default:
                    throw new System.ArgumentOutOfRangeException("color");
            }
        }
    }
}
