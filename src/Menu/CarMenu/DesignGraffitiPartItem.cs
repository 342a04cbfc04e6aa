/*
 * A design picker cell for a graffiti: Init stores the key, loads the sprite named "Graffiti_"
 * plus the key (key 3 gives "Graffiti_3") and shows the price marker for a priced, unbought item;
 * clicks go to BaseCarDesign.
 */
using Assets.Scripts.Cars;
using Assets.Scripts.Common;
using Assets.Scripts.GlobalSettings;

namespace Assets.Scripts.Menu.CarMenu
{
    public class DesignGraffitiPartItem : BaseDesignPartItem
    {
        #region Public properties
        /// <summary>
        /// Key 0 has no supported colours and a zero price, so its price marker is never shown.
        /// </summary>
        public DesignColorPart[] SupportColors
        {
            get { return (Key == 0) ? null : Key.GetSupportColors(); }
        }

        public override float RatePrice
        {
            get { return (Key == 0) ? 0 : Key.GetRatePrice(); }
        }
        #endregion

        #region Public Methods
        public override void OnClick()
        {
            BaseCarDesign.ClickDesignPart(this);
        }

        public override void Init(int key, bool isBuy)
        {
            Key = key;
            Panel.sprite = SpriteCache.GetSprite("Graffiti_" + key);
            PriceIndicator.SetActive(RatePrice > 0 && !isBuy);
        }
        #endregion
    }
}
