/*
 * Maps a design colour to its localized display name by looking up a text key in the
 * LanguageManager instance.
 */
using System;
using SmartLocalization;

namespace Assets.Scripts.Cars
{
    public static class DesignColorPartEx
    {
        public static string GetColorName(this DesignColorPart color)
        {
            switch (color)
            {
                case DesignColorPart.Color1:
                    return LanguageManager.Instance.GetTextValue("Color1.White");
                case DesignColorPart.Color7:
                    return LanguageManager.Instance.GetTextValue("Color1.Yellow");
                case DesignColorPart.Color8:
                    return LanguageManager.Instance.GetTextValue("Color1.Orange");
                case DesignColorPart.Color10:
                    return LanguageManager.Instance.GetTextValue("Color1.Red");
                case DesignColorPart.Color23:
                    return LanguageManager.Instance.GetTextValue("Color1.Blue");
                case DesignColorPart.Color25:
                    return LanguageManager.Instance.GetTextValue("Color1.Black");  
                // Only the six colours above have a name. Any other value throws
                // NotImplementedException, so callers must pass only these.
                default :
                    throw new NotImplementedException();
            }
        }
    }
}
