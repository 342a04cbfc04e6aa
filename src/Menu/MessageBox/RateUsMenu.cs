/*
 * Button handlers for the rating prompt. Rating sets a flag, grants the coin amount also paid for
 * a finished video ad, closes the message box, logs an analytics event and opens the store page;
 * postponing only closes the box and logs.
 */
using GoogleMobileAnalytics;
using UnityEngine;

namespace Assets.Scripts.Menu.MessageBox
{
    public class RateUsMenu : MonoBehaviour
    {
        #region Methods

        public void OnRateUs()
        {
            Configuration.IsRateUs = true;
            Configuration.Coins += GlobalSettings.BuyCoinsSettings.CoinsByVideoAdvFinished;
            MessageBoxMenu.Instance.Hide();
            GoogleAnalyticsControl.Instance.LogEvent("Statistics", "OnRateUs");
            Application.OpenURL("market://details?id=com.dravelin.TruckingMania");
        }

        public void OnLater()
        {
            MessageBoxMenu.Instance.Hide();
            GoogleAnalyticsControl.Instance.LogEvent("Statistics", "OnRateLater");
        }

        #endregion
    }
}
