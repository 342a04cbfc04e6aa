/*
 * Turns each CarPart value into its localized display name, using one text key per part. Any value
 * outside the four cases throws ArgumentOutOfRangeException.
 */
using System;
using SmartLocalization;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
    public static class CarPartEx
    {
        /// <summary>
        /// Used by CarWithColor to fill the part name into its description.
        /// </summary>
        public static string GetCarPartName(this CarPart carPart)
        {
            switch (carPart)
            {
                case CarPart.Any:
                    return LanguageManager.Instance.GetTextValue("CarPart.Any");
                case CarPart.Cabin:
                    return LanguageManager.Instance.GetTextValue("CarPart.Cabin");
                case CarPart.Body:
                    return LanguageManager.Instance.GetTextValue("CarPart.Body");
                case CarPart.Wheel:
                    return LanguageManager.Instance.GetTextValue("CarPart.Wheel");
                default:
                    throw new ArgumentOutOfRangeException("carPart");
            }
        }
    }
}
