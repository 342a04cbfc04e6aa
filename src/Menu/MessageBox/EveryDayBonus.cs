/*
 * Fills a row of daily bonus tiles so that days already passed, the current day and the days still
 * ahead each get their own text and colour. Init does all the work. It runs on Awake, each time
 * the panel is opened through IsOpen, and on every language change, so the caller sets
 * CountDayBonus before opening to move the highlighted day.
 */
using Assets.Scripts.GlobalSettings;
using SmartLocalization;
using UnityEngine;

namespace Assets.Scripts.Menu.MessageBox
{
    public class EveryDayBonus : MonoBehaviour
    {
        #region Public Fields

        /// <summary>
        /// Tiles in day order; index i shows day i + 1 and bonus i from DayBonusSettings.
        /// </summary>
        public DayBonusItem[] DayBonus;

        #endregion

        #region Public Properties

        /// <summary>
        /// Zero-based index of the current day; it must be below DayBonus.Length because Init
        /// always writes to DayBonus[CountDayBonus].
        /// </summary>
        public int CountDayBonus { get; set; }

        #endregion

        #region Unity Methods

        private void Awake()
        {
            var languageManager = LanguageManager.Instance;
            // Subscribed here and removed in OnDestroy, so tile texts follow the active language
            // while the object lives.
            languageManager.OnChangeLanguage += OnChangeLanguage;
            Init();
        }

        private void OnDestroy()
        {
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        #endregion

        #region Public Methods and Operators

        public bool IsOpen
        {
            set
            {
                gameObject.SetActive(value);
                if (value)
                {
                    Init();
                }
            }
        }

        #endregion

        #region Methods

        private void OnChangeLanguage(LanguageManager languageManager)
        {
            Init();
        }

        private void Init()
        {
            LanguageManager lm = LanguageManager.Instance;
            
            // Example with five tiles and CountDayBonus 2: tiles 0 and 1 go through this loop,
            // tile 2 through the gold block, and tiles 3 and 4 through the last loop.
            for (int i = 0; i < CountDayBonus; i++)
            {
                DayBonus[i].DayText.text = (i + 1) + " " + lm.GetTextValue("Menu.Day");
                DayBonus[i].InfoText.text = lm.GetTextValue("Menu.YouReceived");
                DayBonus[i].InfoText.color = Style.InertGreenColor;
                DayBonus[i].PercentText.color = Style.InertGreenColor;
                // The "00" format pads to two digits, so a bonus of 5 reads "+05%".
                DayBonus[i].PercentText.text = "+" + DayBonusSettings.GetBonusByIndex(i).ToString("00") + "%";
                DayBonus[i].Border.gameObject.SetActive(false);
            }
            DayBonus[CountDayBonus].DayText.text = (CountDayBonus + 1) + " " + lm.GetTextValue("Menu.Day");
            DayBonus[CountDayBonus].InfoText.text = lm.GetTextValue("Menu.YouReceived");
            DayBonus[CountDayBonus].InfoText.color = Style.GoldColor;
            DayBonus[CountDayBonus].PercentText.color = Style.GoldColor;
            DayBonus[CountDayBonus].PercentText.text = "+" + DayBonusSettings.GetBonusByIndex(CountDayBonus).ToString("00") + "%";
            // Only the current day's tile shows its border; both loops switch it off for every
            // other tile.
            DayBonus[CountDayBonus].Border.gameObject.SetActive(true);
            for (int i = CountDayBonus + 1; i < DayBonus.Length; i++)
            {
                DayBonus[i].DayText.text = (i + 1) + " " + lm.GetTextValue("Menu.Day");
                DayBonus[i].InfoText.text = lm.GetTextValue("Menu.WillGet");
                DayBonus[i].InfoText.color = Style.GreenColor;
                DayBonus[i].PercentText.color = Style.GreenColor;
                DayBonus[i].PercentText.text = "+" + DayBonusSettings.GetBonusByIndex(i).ToString("00") + "%";
                DayBonus[i].Border.gameObject.SetActive(false);
            }
        }

        #endregion
    }
}
