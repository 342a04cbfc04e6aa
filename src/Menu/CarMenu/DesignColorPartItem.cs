/*
 * A design picker cell for a colour: Init stores the key, paints the panel with that key's colour
 * and shows the price marker only for a positive rate price not yet bought, while clicks go to
 * BaseCarDesign.
 */
using Assets.Scripts.GlobalSettings;
using UnityEngine;

namespace Assets.Scripts.Menu.CarMenu
{
    public class DesignColorPartItem : BaseDesignPartItem
    {
        #region Public properties
        public override float RatePrice
        {
            get { return Key.GetRatePrice(); }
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

            Panel.color = key.GetColor();
            PriceIndicator.SetActive(RatePrice > 0 && !isBuy);
        }
        #endregion
    }
}
