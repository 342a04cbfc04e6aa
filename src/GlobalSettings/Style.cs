/*
 * Shared UI colours whose 0–255 channels are divided by 255 into Unity's 0–1 range; the inert
 * variants copy their RGB with alpha 0.5.
 */
using UnityEngine;
namespace Assets.Scripts.GlobalSettings {
    public class Style {
        public static readonly Color GreenColor = new Color(176f / 255, 203f / 255, 31f / 255);
        public static readonly Color GoldColor = new Color(254f / 255, 204f / 255, 0);
        public static readonly float InertAlpha = 0.5f;
        /// <summary>
        /// Static initializers run in textual order, so these must stay below the fields they copy.
        /// </summary>
        public static readonly Color InertGreenColor = new Color(GreenColor.r, GreenColor.g, GreenColor.b, InertAlpha);
        public static readonly Color InertGoldColor = new Color(GoldColor.r, GoldColor.g, GoldColor.b, InertAlpha);
    }
}
