/*
 * Fills the design palette with color entries for the active body, cabin or wheel part and applies
 * the chosen color to the car shown by CarsMenu.ChangeCarController. UpdatePalette rebuilds the
 * entries from the car's supported colors and marks each one as bought or not through
 * PurchasesHelper. It then passes the entry matching the stored selection to ClickDesignPart,
 * which previews it on the car, moves the highlight and prices the buy button. SetActiveCarPart
 * switches the part and refreshes through DataUpdate. It, Init and Clear also drive the
 * color-change training hint shown for car 0.
 */
using UnityEngine;

using Assets.Scripts.Cars;

using Assets.Scripts.Helper;

namespace Assets.Scripts.Menu.CarMenu
{
    public class CarDesignController : BaseCarDesign
    {
        /// <summary>
        /// Entry highlighted last, so ClickDesignPart can clear it when another one is picked.
        /// </summary>
        private DesignColorPartItem _oldSelectColor;

        protected override void UpdatePalette()
        {
            // Old entries are destroyed before new ones are added under the same parent.
            foreach (Transform child in PaletteParts.transform)
            {
                Destroy(child.gameObject);
            }

            DesignColorPart[] parts;
            switch (ActiveCarPartKey)
            {
                case (int)CarSpecificationsType.Body:
                    parts = CarsMenu.ChangeCarController.CurrentEditorDesignCar.BodySupportedColors;
                    break;
                case (int)CarSpecificationsType.Cabin:
                    parts = CarsMenu.ChangeCarController.CurrentEditorDesignCar.CabinSupportedColors;
                    break;
                case (int)CarSpecificationsType.Wheel:
                    parts = CarsMenu.ChangeCarController.CurrentEditorDesignCar.WheelSupportedColors;
                    break;
                default:
                    throw new System.NotImplementedException("Unknown ActiveCarPartKey: " + ActiveCarPartKey);
            }

            if (parts == null)
            {
                throw new System.NullReferenceException("parts");
            }

            // Width grows by 115 per entry, so 6 colors give a 690 by 74 area.
            PaletteParts.GetComponent<RectTransform>().sizeDelta = new Vector2(parts.Length * 115, 74f);

            DesignColorPartItem selectColor = null;

            var currentCarId = CarsMenu.ChangeCarController.CurrentCarId;
            // Stored choice for this car and part; after the rebuild, the entry whose Key equals
            // it becomes the selection.
            var activeKey = CarSpecificationHelper.Get(currentCarId, ActiveCarPartKey);
            var designColorPartItem = Resources.Load<GameObject>("Data/DesignParts/DesignColorPartItem");
            foreach (var part in parts)
            {
                var go = Instantiate(designColorPartItem);
                var baseDesignPartItem = go.GetComponent<DesignColorPartItem>();
                baseDesignPartItem.BaseCarDesign = this;
                // The color value acts as the detail value in the purchase code, keyed by car and
                // part type.
                bool isBuy = PurchasesHelper.CheckDetail(currentCarId, ActiveCarPartKey, (int)part);
                baseDesignPartItem.Init((int)part, isBuy);
                go.transform.SetParent(PaletteParts.transform, false);

                if (activeKey == baseDesignPartItem.Key)
                {
                    selectColor = baseDesignPartItem;
                }
            }

            ButtonBuyDetail.SetActive(false);
            // If no entry matches the stored key, selectColor stays null and ClickDesignPart
            // returns at once, leaving nothing highlighted and the buy button hidden.
            ClickDesignPart(selectColor);
        }

        public override void ClickDesignPart(DesignColorPartItem partItem)
        {
            if (partItem == null)
            {
                return;
            }

            switch (ActiveCarPartKey)
            {
                case (int)CarSpecificationsType.Body:
                    CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetBody(partItem.Key);
                    break;
                case (int)CarSpecificationsType.Cabin:
                    CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetCabin(partItem.Key);
                    break;
                case (int)CarSpecificationsType.Wheel:
                    CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetWheel(partItem.Key);
                    break;
                default:
                    throw new System.NotImplementedException("Unknown ActiveCarPartKey: " + ActiveCarPartKey);
            }

            if (_oldSelectColor != null)
                _oldSelectColor.IsActive = false;
            _oldSelectColor = partItem;
            partItem.IsActive = true;

            // Price is the entry's rate times the car price, truncated to int; for example, a rate
            // of 0.15 on a price of 2000 gives 300.
            var price = (int) (partItem.RatePrice * CarsMenu.ChangeCarController.CurrentEditorDesignCar.Price);
            SetDesignForBuyButton(partItem, price);
        }

        public override void SetActiveCarPart(int carPartKey)
        {
            // Re-selecting the current part does nothing, so it causes no duplicate log and no
            // rebuild.
            if (carPartKey == ActiveCarPartKey)
            {
                return;
            }

            Debug.Log("SetActiveCarPart: " + carPartKey);

            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogEvent("Statistics", "SetActiveCarPart", "CarPartKey=" + carPartKey);

            // Picking another part on car 0 completes the training, and the stored flag keeps Init
            // from showing the hint again.
            if (!Configuration.IsCarChangeColorTrainingSuccess && CarsMenu.ChangeCarController.CurrentCarId == 0)
            {
                GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "Training", "Success CarChangeColor");
                Configuration.IsCarChangeColorTrainingSuccess = true;
                CarsMenu.CarChangeColorTraining.SetActive(false);
            }

            ActiveCarPartKey = carPartKey;
            DataUpdate();
        }

        public override void Init()
        {
            base.Init();
            // The hint appears only on car 0 while the training flag is unset.
            if (!Configuration.IsCarChangeColorTrainingSuccess && CarsMenu.ChangeCarController.CurrentCarId == 0)
            {
                GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "Training", "Show CarChangeColor");
                CarsMenu.CarChangeColorTraining.SetActive(true);
            }
        }

        public override void Clear()
        {
            base.Clear();
            // Hides the hint on leaving if the training was never completed.
            if (!Configuration.IsCarChangeColorTrainingSuccess && CarsMenu.ChangeCarController.CurrentCarId == 0)
            {
                CarsMenu.CarChangeColorTraining.SetActive(false);
            }
        }
    }
}
