/*
 * Lock overlay for a race that shows how many cups are needed and a coin price. The price comes
 * from the ruble table for Russian and from the dollar table for the other listed languages, keyed
 * by Key. Both texts are rebuilt when the language changes or when NeedCups is set.
 */
using Assets.Scripts.GlobalSettings;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Menu.Races
{
    public class LockPanelForRace : MonoBehaviour
    {
        #region Fields

        public Button BuyButton;

        public Text NeedCupsText;

        public Text PriceText;

        public string Key;

        private int _needCups;

        #endregion

        #region Unity Methods

        private void Awake()
        {
            var languageManager = LanguageManager.Instance;
            // Subscribed in Awake and removed in OnDestroy while the language manager still
            // exists.
            languageManager.OnChangeLanguage += OnChangeLanguage;
        }

        private void Start()
        {
            var languageCode = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
            // A language code not listed here leaves PriceText unchanged.
            switch (languageCode)
            {
                case "ru":
                    PriceText.text = BuyCoinsSettings.PriceCoins_RUB[Key];
                    break;
                case "en":
                case "zh-CHS":
                case "es":
                case "de":
                case "ja":
                case "fr":
                case "pt":
                case "ko":
                case "it":
                    PriceText.text = BuyCoinsSettings.PriceCoins_USD[Key];
                    break;
            }
        }

        private void OnDestroy()
        {
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        #endregion

        #region Public Properties

        public int NeedCups
        {
            get { return _needCups; }
            set
            {
                _needCups = value;
                // Setting the value redraws the text at once through the language handler.
                OnChangeLanguage(LanguageManager.Instance);
            }
        }

        #endregion
        #region Methods

        private void OnChangeLanguage(LanguageManager languageManager)
        {
            NeedCupsText.text = languageManager.GetTextValue("MapsMenu.NeedCups") + " " + NeedCups;
            // Runs the price lookup again, so the price follows the new language.
            Start();
        }

        #endregion
    }
}
