/*
 * One race entry on a season map. It draws the cups earned, the map and mode icons and a "need
 * cups" text, and passes a tap on to its SeasonViewController when the race is unlocked. Locking
 * comes from BaseLockingController: a race is locked while the player's total open cups are below
 * the amount RaceSettings requires for this season and race. Init needs OwnerSeason to be set,
 * because the language handler looks up the required cups through it.
 */
using Assets.Scripts.Common;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Missions;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Menu.Races
{
    public class RaceController : BaseLockingController
    {
        #region Fields

        public Map SelectedMap;
        public Mode SelectedMode;

        public int RaceId;
        public GameObject[] Cups;
        public Image MapIcon;
        public Image ModeIcon;
        public Text NeedText;
        /// <summary>
        /// Number of cups earned in this race, from RaceProgress.GetOpenCups, from 0 to 5.
        /// </summary>
        public int OpenCups { get; private set; }
        public SeasonViewController OwnerSeason { get; set; }

        #endregion
        #region Unity Methods

        private void OnDestroy()
        {
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        #endregion
        #region Public Methods

        public void Init(RaceProgress raceProgress)
        {
            OpenCups = raceProgress.GetOpenCups();
            Sprite emptyCupSprite = SpriteCache.GetSprite("SpriteSheets/MenuCommon_1", "cup_0");
            Sprite fullCupSprite = SpriteCache.GetSprite("SpriteSheets/MenuCommon_0", "cup_1");
            // Example: 3 open cups leave slots 3 and 4 empty here, and slots 0 to 2 are handled
            // below; Cups needs five entries.
            for (var i = OpenCups; i < 5; i++)
            {
                Cups[i].GetComponent<Image>().sprite = emptyCupSprite;
            }
            for (var i = 0; i < OpenCups; i++)
            {
                // A locked race shows all cups empty; IsLock is the value last set by UpdateLock.
                Cups[i].GetComponent<Image>().sprite = IsLock ? emptyCupSprite : fullCupSprite;
            }
            SetMap();
            SetMode();
            LanguageManager lm = LanguageManager.Instance;
            // Removed first, so a repeated Init keeps one subscription for OnDestroy to remove.
            lm.OnChangeLanguage -= OnChangeLanguage;
            lm.OnChangeLanguage += OnChangeLanguage;
            OnChangeLanguage(LanguageManager.Instance);
        }

        public void OnNavigateRace()
        {
            if (IsLock)
            {
                return;
            }
            // The season view handles the actual navigation.
            OwnerSeason.OnNavigateRace(this);
        }
        #endregion

        #region Methods

        protected override bool GetLock()
        {
            if (OwnerSeason == null)
            {
                // Without an owning season, the race stays locked.
                return true;
            }

            var needCups = RaceSettings.RequiredAmountOpenCupsByRace[OwnerSeason.SeasonId][RaceId];
            // Compares the player's cup total over all races with the requirement for this race.
            if (Configuration.OpenCups >= needCups)
            {
                return false;
            }
            return true;
        }

        private void SetMap()
        {
            // None leaves the icon as it is; SetMode does the same for Mode.None.
            if (SelectedMap == Map.None)
            {
                return;
            }
            MapIcon.sprite = SpriteCache.GetSprite("SpriteSheets/MenuCommon_1", "Map_" + (byte)SelectedMap);
        }

        private void SetMode()
        {
            if (SelectedMode == Mode.None)
            {
                return;
            }
            ModeIcon.sprite = SpriteCache.GetSprite("SpriteSheets/MenuCommon_0", "Mode_" + (byte)SelectedMode);
            ModeIcon.SetNativeSize();
        }

        private void OnChangeLanguage(LanguageManager languageManager)
        {
            var needCups = RaceSettings.RequiredAmountOpenCupsByRace[OwnerSeason.SeasonId][RaceId];
            NeedText.text = languageManager.GetTextValue("MapsMenu.NeedCups") + " " + needCups;
        }

        #endregion
    }
}
