/*
 * Hosts a set of modal panels behind shared begin and end animations from BaseBeginEndAnimation,
 * with at most one panel on at a time. Each public Show method logs a screen name to Google
 * Analytics and calls ShowMessageBox, which turns on the chosen panel and starts the begin
 * animation. Hide logs "StartMenu" and starts the end animation. OnAnimationCompleted, hooked to
 * Completed in Awake, clears the busy flag and, after a hide, switches every panel off and
 * deactivates the object.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Menu.MessageBox.Settings;
using UnityEngine;

namespace Assets.Scripts.Menu
{
    public class MessageBoxMenu : BaseBeginEndAnimation
    {
        /// <summary>
        /// Selects which panel SetMessageBoxType turns on. None turns all of them off.
        /// </summary>
        private enum MessageBoxType
        {
            None,
            EveryDayBonus,
            BuyCoinsMenu,
            MessageMenu,
            ConfirmExitMenu,
            BuyGasolineMenu,
            SettingMenu,
            ProfileMenu,
            RateUsMenu,
            FunctionalInDesign
        }

        /// <summary>
        /// _isShowed is the state last requested by ShowMessageBox or Hide. _isBusy is set while a
        /// begin or end animation runs and is cleared by OnAnimationCompleted.
        /// </summary>
        private bool _isShowed;
        private bool _isBusy;

        public static MessageBoxMenu Instance { get; private set; }

        public MessageBox.EveryDayBonus EveryDayBonus;
        public MessageBox.BuyCoinsMenu BuyCoinsMenu;
        public GameObject MessageMenu;
        public GameObject ConfirmExitMenu;
        public GameObject BuyGasolineMenu;
        public SettingMenu SettingMenu;
        public GameObject ProfileMenu;
        public GameObject RateUsMenu;
        public GameObject FunctionalInDesign;

        public MessageBoxMenu()
        {
            // These are the names of the animations the base class plays on show and on hide.
            BeginAnimationName = "MessageBoxMenuBeginAnimation";
            EndAnimationName = "MessageBoxMenuEndAnimation";
        }

        public bool IsShowed
        {
            // This is false during either animation, so Hide and the Escape key are ignored until
            // the running animation has completed.
            get { return _isShowed && !_isBusy; }
        }

        private void Awake()
        {
            Instance = this;
            Completed += OnAnimationCompleted;
        }

        private void Start()
        {
            // Awake has already run by now, so Instance and the Completed handler are set even
            // though the box starts hidden.
            gameObject.SetActive(false);
        }

        private void Destroy()
        {
            Completed -= OnAnimationCompleted;
        }

        public void ShowMessage(string message)
        {
        }

        private void ShowMessageBox(MessageBoxType type)
        {
            SetMessageBoxType(type);

            gameObject.SetActive(true);
            // Busy stays true until Completed fires, and Hide returns early until then.
            _isBusy = true;
            _isShowed = true;
            BeginCompleted();
        }

        private void SetMessageBoxType(MessageBoxType type)
        {
            // Each panel is on only when its type matches, so opening one panel closes any other.
            // Panels that expose IsOpen are toggled through it instead of SetActive.
            BuyCoinsMenu.IsOpen = (type == MessageBoxType.BuyCoinsMenu);
            ConfirmExitMenu.SetActive(type == MessageBoxType.ConfirmExitMenu);
            BuyGasolineMenu.SetActive(type == MessageBoxType.BuyGasolineMenu);
            SettingMenu.IsOpen = (type == MessageBoxType.SettingMenu);
            ProfileMenu.SetActive(type == MessageBoxType.ProfileMenu);
            EveryDayBonus.IsOpen = (type == MessageBoxType.EveryDayBonus);
            RateUsMenu.SetActive(type == MessageBoxType.RateUsMenu);
            MessageMenu.SetActive(type == MessageBoxType.MessageMenu);
            FunctionalInDesign.SetActive(type == MessageBoxType.FunctionalInDesign);
        }

        public void ShowMessage()
        {
            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen("Message");
            ShowMessageBox(MessageBoxType.MessageMenu);
        }

        public void ShowBuyCoinsMenu()
        {
            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen("BuyCoinsMenu");
            ShowMessageBox(MessageBoxType.BuyCoinsMenu);
        }

        public void ShowFunctionalInDesign()
        {
            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen("FunctionalInDesign");
            ShowMessageBox(MessageBoxType.FunctionalInDesign);
        }

        public void ShowConfirmExitMenu()
        {
            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen("ConfirmExitMenu");
            ShowMessageBox(MessageBoxType.ConfirmExitMenu);
        }

        public void ShowBuyGasolineMenu()
        {
            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen("BuyGasolineMenu");
            ShowMessageBox(MessageBoxType.BuyGasolineMenu);
        }

        public void ShowSettingMenu()
        {
            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen("SettingMenu");
            ShowMessageBox(MessageBoxType.SettingMenu);
        }

        public void ShowProfileMenu()
        {
            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen("ProfileMenu");
            ShowMessageBox(MessageBoxType.ProfileMenu);
        }

        public void ShowEveryDayBonus(int countDayBonus)
        {
            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen("EveryDayBonus");
            // The count is set before ShowMessageBox sets IsOpen on the panel.
            EveryDayBonus.CountDayBonus = countDayBonus;
            ShowMessageBox(MessageBoxType.EveryDayBonus);
        }

        public void ShowRateUsMenu()
        {
            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen("RateUsMenu");
            ShowMessageBox(MessageBoxType.RateUsMenu);
        }

        private void Update()
        {
            // Escape only closes a box that is shown and not animating.
            if (Input.GetKeyDown(KeyCode.Escape) && IsShowed)
            {
                Hide();
            }
        }

        private void OnAnimationCompleted()
        {
            _isBusy = false;

            // IsShowed is false here when Hide was the last request. For example, Hide sets
            // _isShowed to false, the end animation completes, _isBusy is cleared, and every panel
            // is switched off before the object is deactivated.
            if (!IsShowed)
            {
                SetMessageBoxType(MessageBoxType.None);
                gameObject.SetActive(false);
            }
        }

        public void Hide()
        {
            if (!IsShowed)
            {
                return;
            }

            // The analytics screen is logged as "StartMenu" whenever the box closes.
            GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen("StartMenu");
            _isBusy = true;
            _isShowed = false;
            EndCompleted();
        }
    }
}
