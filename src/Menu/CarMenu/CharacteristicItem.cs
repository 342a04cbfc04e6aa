/*
 * Shows one upgradeable characteristic of the car currently picked in the menu as an icon, a
 * localized title, a "current/max" step counter and the price of the next step, and sells that
 * next step on click. Start subscribes to language changes and fills the item through DataUpdate.
 * DataUpdate reads the car id from CarCharacteristicController, the step limit from
 * GlobalCarCharacteristics and the stored step from CarSpecificationHelper. Click checks the limit
 * and the coin balance, deducts the price, stores the incremented step and calls DataUpdate again
 * so the counter, price and icon match the new step.
 */
using Assets.Scripts.Cars.CarCharacteristics;
using Assets.Scripts.Common;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using SmartLocalization;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Menu.CarMenu
{
    public class CharacteristicItem : MonoBehaviour
    {
        #region Unity Public members
        public CarCharacteristicController CarCharacteristicController;
        public Characteristic CharacteristicType;
        public Image Image;
        public Text TitleText;
        public Text ProgressText;
        public Text PriceText;
        #endregion

        #region Public properties
        /// <summary>
        /// Per-characteristic price factor, read from the settings array at the integer value of
        /// CharacteristicType.
        /// </summary>
        public float RatePrice
        {
            get { return CharacteristicsSettings.RatePrice[(int)CharacteristicType]; }
        }
        #endregion

        #region Unity Methods
        void Start()
        {
            LanguageManager languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnChangeLanguage;

            DataUpdate();

            OnChangeLanguage(languageManager);
        }

        /// <summary>
        /// Unsubscribes only while a LanguageManager instance exists, so teardown does not depend
        /// on the manager outliving this item.
        /// </summary>
        void OnDestroy()
        {
            if (LanguageManager.HasInstance)
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Maps CharacteristicType to the matching improvement count in the car's settings, which
        /// is the highest reachable step; Wheels reads FrictionWheels and FuelConsumption reads
        /// PetrolConsumption, and an unlisted enum value throws.
        /// </summary>
        int GetMaxCarCharacteristic(CarCharacteristic carCharacteristic)
        {
            switch (CharacteristicType)
            {
                case Characteristic.CarEngine:
                    return carCharacteristic.CountImprovements.CarEngine;
                case Characteristic.Transmission:
                    return carCharacteristic.CountImprovements.Transmission;
                case Characteristic.Suspension:
                    return carCharacteristic.CountImprovements.Suspension;
                case Characteristic.Wheels:
                    return carCharacteristic.CountImprovements.FrictionWheels;
                case Characteristic.FuelConsumption:
                    return carCharacteristic.CountImprovements.PetrolConsumption;
                default:
                    throw new NotImplementedException("Unknown type CharacteristicType: " + CharacteristicType);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Redraws the item from stored data and ends by refreshing the title, so it can be called
        /// after any purchase or car change.
        /// </summary>
        public void DataUpdate()
        {
            int carId = CarCharacteristicController.GetCurrentCarId();
            int maxStep = GetMaxCarCharacteristic(GlobalCarCharacteristics.GetCharacteristic(carId));
            int currentStep = CarSpecificationHelper.Get(carId, (int)CharacteristicType);

            string spriteName;
            switch (CharacteristicType)
            {
                case Characteristic.CarEngine:
                    spriteName = "Engine";
                    break;
                case Characteristic.Transmission:
                    spriteName = "Transmission";
                    break;
                case Characteristic.Suspension:
                    spriteName = "Suspension";
                    break;
                case Characteristic.Wheels:
                    spriteName = "Wheel";
                    break;
                case Characteristic.FuelConsumption:
                    spriteName = "Petrol";
                    break;
                default:
                    throw new NotImplementedException("Unknown type CharacteristicType: " + CharacteristicType);
            }

            // At the limit the price reads "---" and the sprite name gets a "_max" suffix, e.g.
            // "Engine" becomes "Engine_max"; otherwise the price comes from GetPrice.
            ProgressText.text = currentStep + "/" + maxStep;
            PriceText.text = (currentStep == maxStep ? "---" : GetPrice().ToString());
            Image.sprite = SpriteCache.GetSprite(spriteName + (currentStep == maxStep ? "_max" : string.Empty));

            OnChangeLanguage(LanguageManager.Instance);
        }

        /// <summary>
        /// Picks the localization key for this characteristic and sets the title from the given
        /// manager; it runs on language change events and from DataUpdate.
        /// </summary>
        void OnChangeLanguage(LanguageManager languageManager)
        {
            string titleKey;
            switch (CharacteristicType)
            {
                case Characteristic.CarEngine:
                    titleKey = "CarMenu.Engine";
                    break;
                case Characteristic.Transmission:
                    titleKey = "CarMenu.Transmission";
                    break;
                case Characteristic.Suspension:
                    titleKey = "CarMenu.Suspension";
                    break;
                case Characteristic.Wheels:
                    titleKey = "CarMenu.Wheel";
                    break;
                case Characteristic.FuelConsumption:
                    titleKey = "CarMenu.FuelConsumption";
                    break;
                default:
                    throw new NotImplementedException("Unknown type CharacteristicType: " + CharacteristicType);
            }
            TitleText.text = languageManager.GetTextValue(titleKey);
        }

        /// <summary>
        /// Price of the next step grows with the square of its number: RatePrice × car price ×
        /// (step+1)² × 0.1, truncated to int. Example: rate 0.5, car price 1000, current step 2
        /// gives 0.5 × 1000 × 9 × 0.1 = 450.
        /// </summary>
        public int GetPrice()
        {
            int carId = CarCharacteristicController.GetCurrentCarId();
            int currentStep = CarSpecificationHelper.Get(carId, (int)CharacteristicType);
            return (int)(RatePrice * CarCharacteristicController.GetCarPrice() * (currentStep + 1) * (currentStep + 1) * 0.1f);
        }

        public void Click()
        {
            // Suspension upgrades are not sold: a message box is shown and nothing changes.
            if (CharacteristicType == Characteristic.Suspension)
            {
                MessageBoxMenu.Instance.ShowFunctionalInDesign();
                return;
            }

            int carId = CarCharacteristicController.GetCurrentCarId();

            int maxStep = GetMaxCarCharacteristic(GlobalCarCharacteristics.GetCharacteristic(carId));
            int currentStep = CarSpecificationHelper.Get(carId, (int)CharacteristicType);

            // Already at the limit: no charge and no change.
            if ((currentStep + 1) > maxStep)
            {
                return;
            }

            int price = GetPrice();

            // Too few coins opens the buy-coins menu instead of buying.
            if (Configuration.Coins < price)
            {
                MessageBoxMenu.Instance.ShowBuyCoinsMenu();
                return;
            }

            // Coins are deducted before the new step is stored; the analytics event records the
            // step just bought, and DataUpdate then shows it.
            currentStep += 1;
            Configuration.Coins -= price;

            string statisticsData = string.Format("CarId={0} ItemType={1} ItemKey={2}", carId, CharacteristicType, currentStep);
            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogEvent("Statistics", "BuyCharacteristicItem", statisticsData);
            CarSpecificationHelper.Set(carId, (int)CharacteristicType, currentStep);
            DataUpdate();
        }
        #endregion

    }
}
