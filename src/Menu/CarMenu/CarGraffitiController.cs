/*
 * Handles the graffiti part of the car design menu, plus a second palette for the graffiti's
 * colors. Init fixes the active part to Graffiti. UpdatePalette rebuilds the graffiti entries and
 * re-selects the stored one. ClickDesignPart for a graffiti previews it, prices the buy button and
 * calls LoadColors, which either fills the color palette or hides it. _selectedColorKey carries
 * the chosen color between these calls. It is written to CarSpecificationHelper when the selected
 * graffiti is already bought, after a successful BuyDesignItem, or when the base
 * SetDesignForBuyButton returns true.
 */
using Assets.Scripts.Cars;
using Assets.Scripts.Helper;
using UnityEngine;

namespace Assets.Scripts.Menu.CarMenu
{
    public class CarGraffitiController : BaseCarDesign
    {
        /// <summary>
        /// Holder of the color entries; LoadColors shows or hides its grandparent panel.
        /// </summary>
        public GameObject PaletteColors;

        private DesignColorPartItem _oldSelectColor;

        private DesignGraffitiPartItem _oldSelectGraffiti;

        /// <summary>
        /// Color picked in the color palette; UpdatePalette seeds it from the stored GraffitiColor.
        /// </summary>
        private int _selectedColorKey;

        public override void Init()
        {
            // This controller has only one part kind, so the key is fixed here and
            // SetActiveCarPart is not supported.
            ActiveCarPartKey = (int) CarSpecificationsType.Graffiti;
            DataUpdate();
        }

        protected override void UpdatePalette()
        {
            foreach (Transform child in PaletteParts.transform)
            {
                Destroy(child.gameObject);
            }

            DesignGraffitiPart[] parts;
            switch (ActiveCarPartKey)
            {
                case (int) CarSpecificationsType.Graffiti:
                    parts = CarsMenu.ChangeCarController.CurrentEditorDesignCar.GraffitiSupported;
                    break;
                default:
                    throw new System.NotImplementedException("Unknown ActiveCarPartKey: " + ActiveCarPartKey);
            }

            if (parts == null)
            {
                throw new System.NullReferenceException("parts");
            }

            // Each entry takes 115 width, as in the color palette.
            PaletteParts.GetComponent<RectTransform>().sizeDelta = new Vector2(parts.Length*115, 74f);

            DesignGraffitiPartItem selectGraffiti = null;

            var currentCarId = CarsMenu.ChangeCarController.CurrentCarId;
            var activeKey = CarSpecificationHelper.Get(currentCarId, ActiveCarPartKey);
            var designGraffitiPartItem = Resources.Load<GameObject>("Data/DesignParts/DesignGraffitiPartItem");
            foreach (var part in parts)
            {
                var go = Instantiate(designGraffitiPartItem);
                var baseDesignPartItem = go.GetComponent<DesignGraffitiPartItem>();
                baseDesignPartItem.BaseCarDesign = this;
                bool isBuy = PurchasesHelper.CheckDetail(currentCarId, ActiveCarPartKey, (int) part);
                baseDesignPartItem.Init((int) part, isBuy);
                go.transform.SetParent(PaletteParts.transform, false);

                if (activeKey == baseDesignPartItem.Key)
                {
                    selectGraffiti = baseDesignPartItem;
                }
            }

            ButtonBuyDetail.SetActive(false);
            // Read before ClickDesignPart below, because the SetDesignForBuyButton override can
            // store _selectedColorKey before LoadColors has picked a color.
            _selectedColorKey = CarSpecificationHelper.Get(currentCarId, (int) CarSpecificationsType.GraffitiColor);
            
            // Unlike the body palette, nothing is called when no entry matches, since the graffiti
            // overload of ClickDesignPart reads partItem.Key directly.
            if (selectGraffiti != null)
                ClickDesignPart(selectGraffiti);
        }

        public override void ClickDesignPart(DesignGraffitiPartItem partItem)
        {
            switch (ActiveCarPartKey)
            {
                case (int) CarSpecificationsType.Graffiti:
                    CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetGraffiti(partItem.Key);
                    break;
                default:
                    throw new System.NotImplementedException("Unknown ActiveCarPartKey: " + ActiveCarPartKey);
            }

            if (_oldSelectGraffiti != null)
                _oldSelectGraffiti.IsActive = false;
            _oldSelectGraffiti = partItem;
            partItem.IsActive = true;

            var price = (int)(partItem.RatePrice * CarsMenu.ChangeCarController.CurrentEditorDesignCar.Price);
            SetDesignForBuyButton(partItem, price);

            // Colors are loaded last, after the graffiti has been previewed and priced.
            LoadColors(partItem);
        }

        private void LoadColors(DesignGraffitiPartItem partItem)
        {
            DesignColorPart[] partColors = null;
            // A graffiti without supported colors takes the else branch below.
            if (partItem.SupportColors != null && partItem.SupportColors.Length > 0)
            {
                partColors = partItem.SupportColors;
            }

            int currentCarId = CarsMenu.ChangeCarController.CurrentCarId;

            if (partColors != null && partColors.Length > 0)
            {
                PaletteColors.transform.parent.transform.parent.gameObject.SetActive(true);

                foreach (Transform child in PaletteColors.transform)
                {
                    Destroy(child.gameObject);
                }

                PaletteColors.GetComponent<RectTransform>().sizeDelta = new Vector2(partColors.Length*115, 74f);

                DesignColorPartItem selectColor = null;

                var designColorPartItem = Resources.Load<GameObject>("Data/DesignParts/DesignColorPartItem");
               var activeKey = CarSpecificationHelper.Get(currentCarId, (int) CarSpecificationsType.GraffitiColor);
                foreach (var part in partColors)
                {
                    var go = Instantiate(designColorPartItem);
                    var baseDesignPartItem = go.GetComponent<DesignColorPartItem>();
                    baseDesignPartItem.BaseCarDesign = this;
                    // Color entries are always passed as bought; whether anything must be paid
                    // depends on the graffiti.
                    baseDesignPartItem.Init((int) part, true);
                    baseDesignPartItem.transform.SetParent(PaletteColors.transform, false);

                    // Picks the first entry unless a later one matches the stored color. For
                    // colors 3, 5 and 7 with stored 5 the choice is 5; with stored 9 it stays 3.
                    if (selectColor == null || baseDesignPartItem.Key == activeKey)
                    {
                        selectColor = baseDesignPartItem;
                    }
                }

                ClickDesignPart(selectColor);
            }
            else
            {
                // Without colors, color 0 is stored and previewed, and the color panel is hidden.
                int defaultColor = 0;
                CarSpecificationHelper.Set(currentCarId, (int)CarSpecificationsType.GraffitiColor, defaultColor);
                CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetGraffitiColor(defaultColor);
                PaletteColors.transform.parent.transform.parent.gameObject.SetActive(false);
            }
        }

        public override void ClickDesignPart(DesignColorPartItem partItem)
        {
            if (partItem == null)
            {
                return;
            }

            if (_oldSelectColor != null)
                _oldSelectColor.IsActive = false;
            _oldSelectColor = partItem;
            partItem.IsActive = true;

            CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetGraffitiColor(partItem.Key);
            _selectedColorKey = partItem.Key;

            var carId = CarsMenu.ChangeCarController.CurrentCarId;
            // The color is stored only when the detail for SelectedItem's key under the active
            // part is bought. Otherwise it stays a preview in _selectedColorKey until a purchase.
            var isBuy = PurchasesHelper.CheckDetail(carId, ActiveCarPartKey, SelectedItem.Key);
            if (!isBuy)
            {
                return;
            }

            CarSpecificationHelper.Set(carId, (int) CarSpecificationsType.GraffitiColor, _selectedColorKey);
        }

        protected override bool BuyDesignItem()
        {
            // After a successful purchase, the color chosen for the new graffiti is stored with
            // it.
            var buyRes = base.BuyDesignItem();
            if (buyRes)
            {
                var carId = CarsMenu.ChangeCarController.CurrentCarId;
                CarSpecificationHelper.Set(carId, (int)CarSpecificationsType.GraffitiColor, _selectedColorKey);
            }
            
            return buyRes;
        }

        protected override bool SetDesignForBuyButton(BaseDesignPartItem partItem, int price)
        {
            // When the base call returns true, the current color is stored and logged alongside
            // the graffiti.
            var res = base.SetDesignForBuyButton(partItem, price);
            if (res)
            {
                var carId = CarsMenu.ChangeCarController.CurrentCarId;
                CarSpecificationHelper.Set(carId, (int)CarSpecificationsType.GraffitiColor, _selectedColorKey);
                var s = string.Format("CarId={0} ItemType={1} ItemKey={2}", carId, (int)CarSpecificationsType.GraffitiColor, _selectedColorKey);
                GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogEvent("Statistics", "SetDesignItem", s);
            }

            return res;
        }

        public override void SetActiveCarPart(int carPartKey)
        {
            throw new System.NotSupportedException("SetActiveCarPart");
        }
    }
}
