/*
 * Coin shop dialog: opening it refreshes every item and the daily discount label, and a finished
 * rewarded video credits coins.
 */
using Assets.Scripts.GlobalSettings;
using GoogleMobileAnalytics;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using SmartLocalization;

namespace Assets.Scripts.Menu.MessageBox
{
    public class BuyCoinsMenu : MonoBehaviour
    {
        public Text DiscountText;
        public BuyCoinsItem[] Items;

        /// <summary>
        /// Only a finished video adds CoinsByVideoAdvFinished to Configuration.Coins; skipped and
        /// failed results are only logged, and every result is sent to analytics.
        /// </summary>
        public void OnVideoAdvFinished(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    Configuration.Coins += BuyCoinsSettings.CoinsByVideoAdvFinished;
                    Debug.Log("Video completed. Offer a reward to the player.");
                    break;
                case ShowResult.Skipped:
                    Debug.LogWarning("Video was skipped.");
                    break;
                case ShowResult.Failed:
                    Debug.LogError("Video failed to show.");
                    break;
            }
            GoogleAnalyticsControl.Instance.LogEvent("Statistics", "PlayAdvFinished BuyCoins", result.ToString());
        }

        /// <summary>
        /// Items start unlocked: IsLoading is set to false on each one.
        /// </summary>
        void Start()
        {
            foreach (BuyCoinsItem buyCoinsItem in Items)
            {
                buyCoinsItem.IsLoading = false;
            }
        }

        /// <summary>
        /// The discount is a fraction shown as a whole percent in the localized template, so 0.25
        /// becomes "25"; zero or less hides the label.
        /// </summary>
        private void SetDiscount()
        {
            var discount = BuyCoinsSettings.GetCurrentDiscount();
            if (discount > 0)
            {
                DiscountText.gameObject.SetActive(true);
                string safeTemplate = LanguageManager.Instance.GetTextValue("MessageBox.EverydayDiscount");
                DiscountText.text = string.Format(safeTemplate, (discount * 100).ToString("0"));
            }
            else
            {
                DiscountText.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Activates or hides the dialog. Only opening re-runs Init on each item and SetDiscount,
        /// so prices follow the language in use at that moment.
        /// </summary>
        public bool IsOpen
        {
            set
            {
                gameObject.SetActive(value);
                if (value)
                {
                    foreach (BuyCoinsItem buyCoinsItem in Items)
                    {
                        buyCoinsItem.Init();
                    }
                    SetDiscount();
                }
            }
        }
    }
}
