/*
 * Handles results of in-app purchases, with Awake loading Configuration first so purchase
 * callbacks change loaded data. A completed purchase is matched by product id: season 1 unlocks
 * season 1, season 2 unlocks both seasons, and other ids are looked up as coin packs, unknown ids
 * being logged. Configuration is saved and the purchase logged after every completed purchase,
 * even an unknown one; failures only log the reason.
 */
using Assets.Scripts.GlobalSettings;
using GoogleMobileAnalytics;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Menu
{
    public class IAPManager : MonoBehaviour
    {
        private void Awake()
        {
            Configuration.Load();
        }

        public void OnPurchaseCompleted(Product product)
        {
            string productId = product.definition.id;
            switch (productId)
            {
                case "seasons.season1":
                    Configuration.IsBoughtSeason1 = true;
                    break;
                case "seasons.season2":
                    Configuration.IsBoughtSeason1 = true;
                    Configuration.IsBoughtSeason2 = true;
                    break;
                default:
                    int getCoins;
                    if (BuyCoinsSettings.TryGetCoins(productId, out getCoins))
                    {
                        Configuration.Coins += getCoins;
                    }
                    else
                    {
                        GoogleAnalyticsControl.Instance.LogEvent("Statistics", "Unknown Key", productId);
                    }
                    break;
            }

            Configuration.Save();
            GoogleAnalyticsControl.Instance.LogEvent("Statistics", "PurchaseCompleted", productId);
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            GoogleAnalyticsControl.Instance.LogEvent("Statistics", "PurchaseFailed Failed", failureReason.ToString());
        }

    }
}
