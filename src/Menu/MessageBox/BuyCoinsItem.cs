/*
 * One entry in the coin shop: shows the coin amount and localized price for its Key in both the
 * active and inactive text pairs, and can lock its button behind a loading panel.
 */
using System;
using Assets.Scripts.Common;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

namespace Assets.Scripts.Menu.MessageBox
{
    public class BuyCoinsItem : MonoBehaviour
    {
        public Text CoinsTextAct, MoneyTextAct;
        public Text CoinsTextDeact, MoneyTextDeact;

        public String Key;

        private ButtonController _buttonController;

        public GameObject LoadingPanel;

        void Awake()
        {
            _buttonController = GetComponent<ButtonController>();
        }

        public void SetPriceText(String value)
        {
            MoneyTextAct.text = value;
            MoneyTextDeact.text = value;
        }

        /// <summary>
        /// Write-only. True disables the button and shows LoadingPanel if one is assigned; false
        /// reverses both.
        /// </summary>
        public bool IsLoading
        {
            set
            {
                _buttonController.IsEnabled = ! value;
                if (LoadingPanel != null)
                {
                    LoadingPanel.SetActive(value);
                }
            }
        }

        /// <summary>
        /// Refreshes both text pairs from BuyCoinsSettings for Key; the price comes from the rouble
        /// table only for the "ru" language code and from the dollar table for any other language.
        /// </summary>
        public void Init()
        {
            int coins;
            BuyCoinsSettings.TryGetCoins(Key, out coins);
            CoinsTextAct.text = coins.CoinsToString();
            CoinsTextDeact.text = coins.CoinsToString();

            switch (LanguageManager.Instance.CurrentlyLoadedCulture.languageCode)
            {
                case "ru":
                    SetPriceText(BuyCoinsSettings.PriceCoins_RUB[Key]);
                    break;
                default:
                    SetPriceText(BuyCoinsSettings.PriceCoins_USD[Key]);
                    break;
            }
        }
    }
}
