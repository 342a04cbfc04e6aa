/*
 * Base class for car-design menu panels where the player picks and buys design parts for the car
 * shown in the editor. Init makes the body the active part, subscribes SetActiveCarPart to the
 * editor car's ChangeSelectedDesignPart event, and refreshes parts and palette. Clear removes that
 * subscription, so each Init should be paired with a Clear to avoid handling the event twice.
 * Choosing an item goes through SetDesignForBuyButton, which stores the item and its price;
 * OnBuyDesignItem later reads those stored values, so a selection must come before a purchase.
 */
using Assets.Scripts.Cars;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Menu.CarMenu
{
    public abstract class BaseCarDesign : MonoBehaviour
    {
        public CarsMenu CarsMenu;
        public GameObject PaletteParts;
        public GameObject ButtonBuyDetail;
        public Text PriceDetail;

        /// <summary>
        /// Holds a Helper.CarSpecificationsType value cast to int. It is passed as the item type to
        /// the purchase and specification helpers.
        /// </summary>
        protected int ActiveCarPartKey;
        /// <summary>
        /// Set by SetDesignForBuyButton and read by BuyDesignItem. It stays null until the first
        /// selection.
        /// </summary>
        protected BaseDesignPartItem SelectedItem;
        protected int SelectedItemPrice;

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        public virtual void Init()
        {
            // Every Init starts on the body, whatever key was active before.
            ActiveCarPartKey = (int)Helper.CarSpecificationsType.Body;

            // Lets the editor car report part switches back to this panel; Clear removes the same
            // handler.
            CarsMenu.ChangeCarController.CurrentEditorDesignCar.ChangeSelectedDesignPart += SetActiveCarPart;

            DataUpdate();
        }

        public virtual void Clear()
        {
            CarsMenu.ChangeCarController.CurrentEditorDesignCar.ChangeSelectedDesignPart -= SetActiveCarPart;
        }

        public virtual void DataUpdate()
        {
            UpdateParts();
            UpdatePalette();
        }

        protected virtual void UpdateParts()
        {
            // Re-initialises the editor car before the switch below resets the other parts to
            // index 0.
            CarsMenu.ChangeCarController.CurrentEditorDesignCar.Init();

            // Every part except the active one is reset to index 0. The graffiti key resets
            // nothing, and any other key throws.
            switch (ActiveCarPartKey)
            {
                case (int)Helper.CarSpecificationsType.Body:
                    CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetCabin(0);
                    CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetWheel(0);
                    CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetGraffiti(0);
                    break;
                case (int)Helper.CarSpecificationsType.Cabin:
                    CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetBody(0);
                    CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetWheel(0);
                    CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetGraffiti(0);
                    break;
                case (int)Helper.CarSpecificationsType.Wheel:
                    CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetBody(0);
                    CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetCabin(0);
                    CarsMenu.ChangeCarController.CurrentEditorDesignCar.SetGraffiti(0);
                    break;
                case (int)Helper.CarSpecificationsType.Graffiti:
                    break;
                default:
					throw new System.NotImplementedException("Unknown ActiveCarPartKey: " + ActiveCarPartKey);
            }
        }

        protected virtual void UpdatePalette()
        {
            throw new System.NotImplementedException("BaseCarDesign.SetDesignGraffitiPart");
        }

        public virtual void SetActiveCarPart(int carPartKey)
        {
            throw new System.NotImplementedException("BaseCarDesign.SetActiveCarPart");
        }

        public virtual void ClickDesignPart(DesignGraffitiPartItem partItem)
        {
            throw new System.NotImplementedException("BaseCarDesign.SetDesignColorPart");
        }

        public virtual void ClickDesignPart(DesignColorPartItem partItem)
        {
            throw new System.NotImplementedException("BaseCarDesign.SetDesignGraffitiPart");
        }

        /// <summary>
        /// Returns true when the item is free or already bought. In that case it hides the buy
        /// button, applies the item to the car's specification and logs the choice. A paid item not
        /// yet owned shows the buy button with its price and returns false without applying. For
        /// example, price 0 applies at once, while an unowned price of 50 shows "50" and leaves the
        /// specification unchanged.
        /// </summary>
        protected virtual bool SetDesignForBuyButton(BaseDesignPartItem partItem, int price)
        {
            SelectedItem = partItem;

            int carId = CarsMenu.ChangeCarController.CurrentCarId;
            SelectedItemPrice = price;
            // A price of zero or less skips the ownership check entirely.
            if (SelectedItemPrice > 0)
            {
                bool purchased = Helper.PurchasesHelper.CheckDetail(carId, ActiveCarPartKey, SelectedItem.Key);
                if (!purchased)
                {
                    ButtonBuyDetail.SetActive(true);
                    PriceDetail.text = price.ToString();

                    return false;
                }
            }
            ButtonBuyDetail.SetActive(false);

            Helper.CarSpecificationHelper.Set(carId, ActiveCarPartKey, SelectedItem.Key);
            string description = string.Format("CarId={0} ItemType={1} ItemKey={2}", carId, ActiveCarPartKey, SelectedItem.Key);

            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogEvent("Statistics", "SetDesignItem", description);

            return true;
        }

        protected virtual bool BuyDesignItem()
        {
            int carId = CarsMenu.ChangeCarController.CurrentCarId;
            // Uses the price stored at selection. For example, 120 coins and a price of 50 leave
            // 70 coins, then the purchase is recorded and the item applied.
            if (Configuration.Coins >= SelectedItemPrice)
            {
                Configuration.Coins -= SelectedItemPrice;
                Helper.PurchasesHelper.BuyDetail(carId, ActiveCarPartKey, SelectedItem.Key);
                // Hides the price marker on the item now that it is owned.
                SelectedItem.PriceIndicator.SetActive(false);
                ButtonBuyDetail.SetActive(false);

                Helper.CarSpecificationHelper.Set(carId, ActiveCarPartKey, SelectedItem.Key);
                string description = string.Format("CarId={0} ItemType={1} ItemKey={2}", carId, ActiveCarPartKey, SelectedItem.Key);

                GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogEvent("Statistics", "BuyDesignItem", description);
                return true;
            }

            // When coins are short, nothing is deducted and the coin purchase prompt is shown
            // instead.
            MessageBoxMenu.Instance.ShowBuyCoinsMenu();
            return false;
        }

        public virtual void OnBuyDesignItem()
        {
            // The success flag is discarded; the UI updates inside BuyDesignItem.
            BuyDesignItem();
        }

    }

}
