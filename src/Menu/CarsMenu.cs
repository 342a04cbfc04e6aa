/*
 * Runs the car screen as a four-state machine: selecting a car, upgrading characteristics, editing
 * colours and editing graffiti. Buttons only set CurrentState; Update notices the difference from
 * _oldState on the next frame, and ChangeState hides the old state's panel and shows and
 * initializes the new one. Car change events from ChangeCarController disable the action buttons
 * while switching, then enable them only for owned cars and decide which training hints appear.
 * The shared buy button buys the shown car or forwards to the colour or graffiti controller,
 * depending on the state.
 */
using System;
using Assets.Scripts.Cars;
using Assets.Scripts.Common;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using Assets.Scripts.Menu.CarMenu;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Menu
{
    public class CarsMenu : MonoBehaviour
    {
        #region Unity Public members
        /// <summary>
        /// When set, the Next button is shown on the selection screen and the selectable cars are
        /// filtered for the current race.
        /// </summary>
        public bool IsNext;

        public ChangeCarController ChangeCarController;
        public CarCharacteristicController CarCharacteristic;
        public CarDesignController CarDesign;
        public CarGraffitiController CarGraffiti;

        public MenuController MenuController;

        public GameObject CarMenu;
        public ButtonController UpdateCharacteristicButton;
        public ButtonController UpdateDesignButton;
        public ButtonController UpdateGraffitiButton;
        public GameObject UpdateCharacteristicTraining;
        public GameObject UpdateDesignTraining;
        public GameObject UpdateGraffitiTraining;
        public GameObject CarChangeColorTraining;
        public ButtonController ButtonNext;
        public GameObject ButtonBuyCar;
        public Text PriceCar;
        #endregion

        #region Public properties
        /// <summary>
        /// Written by the Go and Back methods; the switch takes effect in the next Update.
        /// _oldState is the last state ChangeState handled.
        /// </summary>
        public CarsMenuState CurrentState;
        private CarsMenuState _oldState;
        #endregion

        #region Unity Methods
        /// <summary>
        /// Hides every panel and the buy button, then runs OnChangeCarEnd once by hand so buttons
        /// and hints match the car already selected.
        /// </summary>
        void Start()
        {
            CarMenu.SetActive(false);
            CarCharacteristic.SetActive(false);
            CarDesign.SetActive(false);
            CarGraffiti.SetActive(false);
            ButtonNext.SetActive(IsNext);
            ButtonBuyCar.SetActive(false);

            ChangeCarController.ChangeCarStart += OnChangeCarStart;
            ChangeCarController.ChangeCarEnd += OnChangeCarEnd;
            OnChangeCarEnd(this, EventArgs.Empty);
            CarChangeColorTraining.SetActive(false);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// While cars switch, the buy button and hints are hidden and every action button is
        /// disabled, so nothing acts on the car being left.
        /// </summary>
        private void OnChangeCarStart(object sender, EventArgs args)
        {
            ButtonBuyCar.SetActive(false);
            UpdateCharacteristicTraining.SetActive(false);
            UpdateDesignTraining.SetActive(false);
            UpdateGraffitiTraining.SetActive(false);
            UpdateCharacteristicButton.IsEnabled = false;
            UpdateDesignButton.IsEnabled = false;
            UpdateGraffitiButton.IsEnabled = false;
            ButtonNext.IsEnabled = false;
        }

        /// <summary>
        /// These three wrappers log a training "Show" event only when the hint is turned on, then
        /// set its visibility.
        /// </summary>
        private void UpdateCharacteristicTrainingSetActive(bool value)
        {
            if (value)
            {
                GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "Training", "Show CarUpdateSettings");
            }

            UpdateCharacteristicTraining.SetActive(value);
        }

        private void UpdateDesignTrainingSetActive(bool value)
        {
            if (value)
            {
                GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "Training", "Show CarUpdateColor");
            }

            UpdateDesignTraining.SetActive(value);
        }

        private void UpdateGraffitiTrainingSetActive(bool value)
        {
            if (value)
            {
                GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "Training", "Show CarUpdateGraffiti");
            }

            UpdateGraffitiTraining.SetActive(value);
        }

        /// <summary>
        /// A car counts as owned when it is free (price 0 or less) or recorded as bought. Owned
        /// cars get their training hints and become the configured current car; for others only the
        /// buy button and price show and all action buttons stay disabled.
        /// </summary>
        private void OnChangeCarEnd(object sender, EventArgs args)
        {
            EditorDesignCar currentEditorDesignCar = ChangeCarController.CurrentEditorDesignCar;
            bool isBuyCar = (currentEditorDesignCar.Price <= 0) || PurchasesHelper.CheckCar(currentEditorDesignCar.CarId);

            if (isBuyCar)
            {

                // Settings hint: training not done and at least 120 coins. Design hint: colour
                // training not done, or car 0 while colour-change training is not done.
                UpdateCharacteristicTrainingSetActive(!Configuration.IsCarUpdateSettingsTrainingSuccess && (Configuration.Coins >= 120));
                UpdateDesignTrainingSetActive(!Configuration.IsCarUpdateColorTrainingSuccess || (!Configuration.IsCarChangeColorTrainingSuccess && (currentEditorDesignCar.CarId == 0)));
                UpdateGraffitiTrainingSetActive(!Configuration.IsCarUpdateGraffitiTrainingSuccess);

                // Only owned cars become Configuration.CurrentCarId, which ChangeState later
                // compares with the shown car to detect a change.
                Configuration.CurrentCarId = ChangeCarController.CurrentCarId;
            }

            ButtonBuyCar.SetActive(!isBuyCar);
            PriceCar.text = currentEditorDesignCar.Price.CoinsToString();
            UpdateCharacteristicButton.IsEnabled = isBuyCar;
            UpdateDesignButton.IsEnabled = isBuyCar;
            UpdateGraffitiButton.IsEnabled = isBuyCar;
            ButtonNext.IsEnabled = isBuyCar;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// From the selection screen it goes back through MenuController; from any upgrade screen
        /// it returns to selection, re-evaluating the design hint when leaving the design screen.
        /// </summary>
        public void OnBack()
        {
            switch (CurrentState)
            {
                case CarsMenuState.SelectingCar:
                    MenuController.GoBack();
                    break;
                case CarsMenuState.UpdateCharacteristic:
                case CarsMenuState.UpdateDesign:
                case CarsMenuState.UpdateGraffiti:
                    GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen("CarsMenu");

                    if (CurrentState == CarsMenuState.UpdateDesign)
                    {
                        EditorDesignCar currentEditorDesignCar = ChangeCarController.CurrentEditorDesignCar;
                        UpdateDesignTrainingSetActive(!Configuration.IsCarUpdateColorTrainingSuccess || (!Configuration.IsCarChangeColorTrainingSuccess && (currentEditorDesignCar.CarId == 0)));
                    }

                    
                    CurrentState = CarsMenuState.SelectingCar;
                    break;
            }
        }

        /// <summary>
        /// Teardown of the old state runs before setup of the new one, and the colour and graffiti
        /// editors are cleared before being hidden. Both state fields are set to newState at the
        /// end so Update stops calling this.
        /// </summary>
        private void ChangeState(CarsMenuState oldState, CarsMenuState newState)
        {
            Debug.Log(">>>CarsMenu.ChangeState " + oldState + " >>> " + newState);
            switch (oldState)
            {
                case CarsMenuState.SelectingCar:
                    CarMenu.SetActive(false);
                    break;
                case CarsMenuState.UpdateCharacteristic:
                    CarCharacteristic.SetActive(false);
                    break;
                case CarsMenuState.UpdateDesign:
                    ButtonBuyCar.SetActive(false);
                    CarDesign.Clear();
                    CarDesign.SetActive(false);
                    break;
                case CarsMenuState.UpdateGraffiti:
                    ButtonBuyCar.SetActive(false);
                    CarGraffiti.Clear();
                    CarGraffiti.SetActive(false);
                    break;
            }

            switch (newState)
            {
                case CarsMenuState.SelectingCar:
                    CarMenu.SetActive(true);
                    ChangeCarController.CurrentEditorDesignCar.Init();

                    ButtonNext.SetActive(IsNext);

                    // Cars reload when the configured car differs from the shown one or the filter
                    // changes.
                    bool isChangedCar = Configuration.CurrentCarId != ChangeCarController.CurrentCarId;
                    bool forceReload = false;
                    // A race filter applies only in Next mode with race data present; otherwise
                    // any existing filter is removed.
                    if (IsNext && Configuration.CurrentRaceData != null)
                    {
                        int[] newFilterCars = CarsForRace.GetCarForRace(Configuration.CurrentSeasonId, Configuration.CurrentRaceData.RaceId);
                        // Arrays are compared by reference, so any different array instance counts
                        // as a change and forces a reload.
                        if (ChangeCarController.FilterCars != newFilterCars)
                        {
                            forceReload = true;
                        }
                        ChangeCarController.FilterCars = newFilterCars;
                    }
                    else
                    {
                        if (ChangeCarController.FilterCars != null)
                        {
                            forceReload = true;
                        }
                        ChangeCarController.FilterCars = null;
                    }
                    
                    if (isChangedCar || forceReload)
                    {
                        ChangeCarController.ReloadCars();
                    }
                    break;
                // Each upgrade screen hides Next and refreshes its controller on entry.
                case CarsMenuState.UpdateCharacteristic:
                    CarCharacteristic.SetActive(true);
                    CarCharacteristic.DataUpdate();
                    ButtonNext.SetActive(false);
                    break;
                case CarsMenuState.UpdateDesign:
                    CarDesign.SetActive(true);
                    CarDesign.Init();
                    ButtonNext.SetActive(false);
                    break;
                case CarsMenuState.UpdateGraffiti:
                    CarGraffiti.SetActive(true);
                    CarGraffiti.Init();
                    ButtonNext.SetActive(false);
                    break;
            }
            _oldState = CurrentState = newState;
        }

        /// <summary>
        /// Polls each frame for a state set by a button and applies it once.
        /// </summary>
        void Update()
        {
            if (CurrentState != _oldState)
            {
                ChangeState(_oldState, CurrentState);
            }
        }

        public void OnNext()
        {
            MenuController.GoRaceInfoLoading();
        }

        /// <summary>
        /// Each Go method marks its training done on first use, hiding the hint and logging
        /// success, then logs the screen and requests the new state.
        /// </summary>
        public void GoUpdateGraffiti()
        {
            if (!Configuration.IsCarUpdateGraffitiTrainingSuccess)
            {
                GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "Training", "Success CarUpdateGraffiti");
                Configuration.IsCarUpdateGraffitiTrainingSuccess = true;
                UpdateGraffitiTraining.SetActive(false);
            }

            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen("UpdateGraffiti");
            CurrentState = CarsMenuState.UpdateGraffiti;
        }

        public void GoUpdateCharacteristics()
        {
            if (!Configuration.IsCarUpdateSettingsTrainingSuccess)
            {
                GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "Training", "Success CarUpdateSettings");
                Configuration.IsCarUpdateSettingsTrainingSuccess = true;
                UpdateCharacteristicTraining.SetActive(false);
            }

            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen("UpdateCharacteristics");
            CurrentState = CarsMenuState.UpdateCharacteristic;
        }

        public void GoUpdateDesign()
        {
            if (!Configuration.IsCarUpdateColorTrainingSuccess)
            {
                GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "Training", "Success CarUpdateColor");
                Configuration.IsCarUpdateColorTrainingSuccess = true;
                UpdateDesignTraining.SetActive(false);
            }

            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen("UpdateDesign");
            CurrentState = CarsMenuState.UpdateDesign;
        }

        /// <summary>
        /// Routes the shared buy button by state; in UpdateCharacteristic it does nothing.
        /// </summary>
        public void OnBuy()
        {
            switch (CurrentState)
            {
                case CarsMenuState.SelectingCar:
                    OnBuyCar();
                    break;
                case CarsMenuState.UpdateDesign:
                    CarDesign.OnBuyDesignItem();
                    break;
                case CarsMenuState.UpdateGraffiti:
                    CarGraffiti.OnBuyDesignItem();
                    break;
            }
        }

        /// <summary>
        /// When coins suffice, deducts the price, records the car and its current body, cabin and
        /// wheel keys as bought, logs the purchase and reruns OnChangeCarEnd to enable the
        /// owned-car controls; otherwise opens the buy-coins menu.
        /// </summary>
        private void OnBuyCar()
        {
            var currentEditorDesignCar = ChangeCarController.CurrentEditorDesignCar;
            if (Configuration.Coins >= currentEditorDesignCar.Price)
            {
                Configuration.Coins -= currentEditorDesignCar.Price;

                PurchasesHelper.BuyCar(currentEditorDesignCar.CarId);
                PurchasesHelper.BuyDetail(currentEditorDesignCar.CarId, (int)CarSpecificationsType.Body, currentEditorDesignCar.BodyKey);
                PurchasesHelper.BuyDetail(currentEditorDesignCar.CarId, (int)CarSpecificationsType.Cabin, currentEditorDesignCar.CabinKey);
                PurchasesHelper.BuyDetail(currentEditorDesignCar.CarId, (int)CarSpecificationsType.Wheel, currentEditorDesignCar.WheelKey);

                GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogEvent("Statistics", "BuyCar", "CarId=" + currentEditorDesignCar.CarId);

                ButtonBuyCar.SetActive(false);
                OnChangeCarEnd(this, EventArgs.Empty);
            }
            else
            {
                MessageBoxMenu.Instance.ShowBuyCoinsMenu();
            }
        }
        #endregion
    }
}
