/*
 * Fuel dialog that shows the time until the next petrol increase and until a full tank, and fills
 * the tank either for coins or after a finished rewarded video. Localized text fragments are
 * cached whenever the language changes, and OnGUI joins them with the times read from
 * PetrolController.
 */
using System;
using Assets.Scripts.GlobalSettings;
using GoogleMobileAnalytics;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Menu.MessageBox
{
    public class BuyGasolineMenu : MonoBehaviour
    {
        public Text PriceText;
        public PetrolController PetrolController;
        public Text IncreaseText, MaxText;

        /// <summary>
        /// Localized fragments cached by OnChangeLanguage, so OnGUI does not look them up on every
        /// call.
        /// </summary>
        private string _increaseTextValue, _maxTextValue, _valueMinutes, _valueSeconds, _valueHours;

        /// <summary>
        /// The last time value drawn; -1 makes the first OnGUI call redraw, since a non-negative
        /// remaining time is never within one second of it.
        /// </summary>
        private float _oldLeftTimeSecForUpdate = -1;

        /// <summary>
        /// The price label shows the same coin amount that OnBuyGasoline charges. Calling
        /// OnChangeLanguage once fills the cached strings for the current language.
        /// </summary>
        void Start()
        {
            PriceText.text = BuyCoinsSettings.CoinsByVideoAdvFinished.ToString();
            var languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnChangeLanguage;
            OnChangeLanguage(languageManager);
        }

        /// <summary>
        /// Checks HasInstance first, so the handler is removed only from a manager that still
        /// exists.
        /// </summary>
        void OnDestroy()
        {
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        private void OnChangeLanguage(LanguageManager languageManager)
        {
            _increaseTextValue = LanguageManager.Instance.GetTextValue("MessageBox.Increase");
            _maxTextValue = LanguageManager.Instance.GetTextValue("MessageBox.Maximum");

            _valueMinutes = LanguageManager.Instance.GetTextValue("Value.Minutes");
            _valueSeconds = LanguageManager.Instance.GetTextValue("Value.Seconds");
            _valueHours = LanguageManager.Instance.GetTextValue("Value.Hours");
        }

        /// <summary>
        /// OnGUI can run several times per frame, so the texts are rebuilt only when the remaining
        /// time has moved by at least a second. At or above the maximum petrol both labels are
        /// hidden and nothing is computed.
        /// </summary>
        void OnGUI()
        {
            if (Configuration.PetrolValue >= Constans.PetrolValueMax)
            {
                if (IncreaseText.enabled)
                {
                    IncreaseText.enabled = false;   
                }
                if (MaxText.enabled)
                {
                    MaxText.enabled = false;
                }
                return;
            }

            float leftTimeSecForUpdate = PetrolController.LeftTimeSecForUpdate;
            if (Math.Abs(_oldLeftTimeSecForUpdate - leftTimeSecForUpdate) < 1)
            {
                return;
            }
            _oldLeftTimeSecForUpdate = leftTimeSecForUpdate;

            if (!IncreaseText.enabled)
            {
                IncreaseText.enabled = true;
            }
            if (!MaxText.enabled)
            {
                MaxText.enabled = true;
            }


            // A wait over a minute is split into minutes and seconds, so 125.4 s gives 2 minutes
            // and 5 seconds; otherwise whole seconds are shown.
            if (leftTimeSecForUpdate > 60)
            {
                double minutes = Math.Truncate(leftTimeSecForUpdate / 60);
                double seconds = leftTimeSecForUpdate - minutes * 60;
                IncreaseText.text = _increaseTextValue + minutes.ToString("0") + _valueMinutes + seconds.ToString("0") + _valueSeconds;
            }
            else
            {
                IncreaseText.text = _increaseTextValue + leftTimeSecForUpdate.ToString("0") + _valueSeconds;
            }

            // Time to a full tank. Over an hour it shows hours and minutes, so 5400 s gives 1 hour
            // 30 minutes. Over a minute, and longer than the next-increase wait, it shows minutes
            // only. Otherwise it shows minutes and seconds when the next-increase wait is over a
            // minute, and plain seconds when it is not.
            var maxTimeSec = PetrolController.TimeForMax;
            if (maxTimeSec > 3600)
            {
                var maxTimeHour = Math.Truncate(maxTimeSec / 60 / 60);
                var min = Math.Truncate((maxTimeSec - (maxTimeHour*60*60))/60);
                MaxText.text = _maxTextValue + maxTimeHour.ToString("0") + _valueHours + min.ToString("0") + _valueMinutes;
            }
            else if (maxTimeSec > leftTimeSecForUpdate && maxTimeSec > 60)
            {
                var min = Math.Truncate(maxTimeSec/60);
                MaxText.text = _maxTextValue + min.ToString("0") + _valueMinutes;
            }
            else if (leftTimeSecForUpdate > 60)
            {
                double minutes = Math.Truncate(maxTimeSec / 60);
                double seconds = maxTimeSec - minutes * 60;
                MaxText.text = _maxTextValue + minutes.ToString("0") + _valueMinutes + seconds.ToString("0") + _valueSeconds;
            }
            else
            {
                MaxText.text = _maxTextValue + maxTimeSec.ToString("0") + _valueSeconds;
            }
        }

        /// <summary>
        /// A tank already at the maximum, within 0.001, is not filled again. With enough coins the
        /// price is deducted and the tank is filled; otherwise the coin shop opens instead.
        /// </summary>
        public void OnBuyGasoline()
        {
            if (Math.Abs(Configuration.PetrolValue - Constans.PetrolValueMax) < 0.001)
                return;

            if (Configuration.Coins >= BuyCoinsSettings.CoinsByVideoAdvFinished)
            {
                GoogleAnalyticsControl.Instance.LogEvent("Statistics", "OnBuyGasoline");
                Configuration.Coins -= BuyCoinsSettings.CoinsByVideoAdvFinished;
                BuyGasolineCompleted();
            }
            else
            {
                MessageBoxMenu.Instance.ShowBuyCoinsMenu();
            }
        }

        /// <summary>
        /// Sets petrol to the maximum and saves the configuration immediately.
        /// </summary>
        private void BuyGasolineCompleted()
        {
            Configuration.PetrolValue = Constans.PetrolValueMax;
            Configuration.Save();
        }

        /// <summary>
        /// Only a finished video fills the tank; skipped and failed results are only logged, and
        /// each result goes to analytics.
        /// </summary>
        public void OnVideoAdvFinished(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    BuyGasolineCompleted();
                    Debug.Log("Video completed. Offer a reward to the player.");
                    break;
                case ShowResult.Skipped:
                    Debug.LogWarning("Video was skipped.");
                    break;
                case ShowResult.Failed:
                    Debug.LogError("Video failed to show.");
                    break;
            }
            GoogleAnalyticsControl.Instance.LogEvent("Statistics", "PlayAdvFinished BuyGasoline", result.ToString());
        }
    }
}
