/*
 * Stores the player's game state in Unity PlayerPrefs behind static properties. Each property
 * reads and writes one key, bool values are stored as 1 or 0, and per-season or per-car data is
 * stored as strings under keys with the id appended. Load runs once per session: it compares the
 * saved config version with the app version, seeds or wipes stored data on a first launch or an
 * old version, applies the language choice, then loads car characteristics. The setters for coins,
 * petrol and car specifications raise events so listeners see the new value. OpenCups is cached
 * from the race progress strings until OnChangeOpenCups clears the cache.
 */
using System;
using System.Linq;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using Assets.Scripts.Menu.Races;
using SmartLocalization;
using UnityEngine;

namespace Assets.Scripts
{
    public static class Configuration
    {
        /// <summary>
        /// Raised by the Coins setter with the value just written.
        /// </summary>
        public static event ChangeValue ChangeCoins;

        /// <summary>
        /// Raised by SetCarSpecifications with the id of the car whose specifications changed, not
        /// with the data itself.
        /// </summary>
        public static event ChangeValue ChangeSpecifications;

        /// <summary>
        /// Raised by OnChangeOpenCups with the freshly recomputed OpenCups total.
        /// </summary>
        public static event ChangeValue ChangeOpenCups;

        /// <summary>
        /// Raised by the PetrolValue setter with the new petrol level.
        /// </summary>
        public static event ChangeFloatValue ChangePetrol;

        /// <summary>
        /// Set at the end of Load so later calls return early; ClearAll resets it so the next Load
        /// runs again on the emptied prefs.
        /// </summary>
        private static bool _isLoaded;

        /// <summary>
        /// Cached OpenCups total; null means it must be recomputed from the stored race progress.
        /// </summary>
        private static int? _openCups;

        /// <summary>
        /// Kept only in memory, unlike the PlayerPrefs-backed properties, so it starts at zero on
        /// each launch.
        /// </summary>
        public static int CountRaceForSession
        {
            get;
            set;
        }

        /// <summary>
        /// Held in memory only and never written to PlayerPrefs.
        /// </summary>
        public static Game.RaceData CurrentRaceData
        {
            get;
            set;
        }

        /// <summary>
        /// Parses the running app's version string with the same rules used for the stored version
        /// in CheckLocalData.
        /// </summary>
        public static Version GetCurrentVersion()
        {
            return GetCurrentVersion(AppVersion.Version);
        }

        #region OpenCups

        public static int OpenCups
        {
            get
            {
                // SetRacesProgress does not clear this cache, so OnChangeOpenCups must be called
                // after progress changes, or this keeps returning the old total.
                if (_openCups == null)
                {
                    int openCups = 0;
                    const int allRaceSeasonsCount = 3;
                    for (int seasonId = 0; seasonId < allRaceSeasonsCount; seasonId++)
                    {
                        // Each season's progress is a Base64 string with one byte per entry; every
                        // byte is cast to RaceProgress and its GetOpenCups counts are summed
                        // across all three seasons.
                        byte[] bytes = Convert.FromBase64String(GetRacesProgress(seasonId));
                        openCups += bytes.Sum(progress => ((RaceProgress) progress).GetOpenCups());
                    }
                    _openCups = openCups;
                }
                return _openCups.Value;
            }
        }

        public static void OnChangeOpenCups()
        {
            // The cache is cleared first so the handler below receives a total recomputed from the
            // current progress.
            _openCups = null;
            // The event is copied to a local before the null check, so a subscriber leaving
            // between the check and the call cannot cause a null invocation.
            var handle = ChangeOpenCups;
            if (handle != null) handle(OpenCups);
        }

        #endregion


        public static float PetrolValue
        {
            // Returns Constans.PetrolValueMax when the key has never been written, so a new player
            // starts with a full tank.
            get { return PlayerPrefs.GetFloat("PetrolValue", Constans.PetrolValueMax); }
            set
            {
                PlayerPrefs.SetFloat("PetrolValue", value);
                var handle = ChangePetrol;
                if (handle != null) handle(value);
            }
        }

        /// <summary>
        /// Уровень топлива в старом дне (день на который было установлено топливо)
        /// </summary>
        public static float OldDateSetPetrolValue
        {
            // Returns 0 when the key is missing.
            get { return PlayerPrefs.GetFloat("OldDateSetPetrolValue"); }
            set { PlayerPrefs.SetFloat("OldDateSetPetrolValue", value); }
        }

        public static bool IsRateUs
        {
            // A missing key reads as 0, so this flag and every other bool property here default to
            // false.
            get { return PlayerPrefs.GetInt("IsRateUs") == 1; }
            set { PlayerPrefs.SetInt("IsRateUs", value ? 1 : 0); }
        }

        public static int CurrentCarId
        {
            get { return PlayerPrefs.GetInt("CurrentCarId"); }
            set { PlayerPrefs.SetInt("CurrentCarId", value); }
        }

        public static int CurrentSeasonId
        {
            get { return PlayerPrefs.GetInt("CurrentSeasonId"); }
            set { PlayerPrefs.SetInt("CurrentSeasonId", value); }
        }

        public static int OldShowEveryDayBonus
        {
            get { return PlayerPrefs.GetInt("OldShowEveryDayBonus"); }
            set { PlayerPrefs.SetInt("OldShowEveryDayBonus", value); }
        }

        public static int CountDayBonus
        {
            get { return PlayerPrefs.GetInt("CountDayBonus"); }
            set { PlayerPrefs.SetInt("CountDayBonus", value); }
        }

        public static bool IsBoughtSeason1
        {
            get { return PlayerPrefs.GetInt("IsBoughtSeason_1") == 1; }
            set { PlayerPrefs.SetInt("IsBoughtSeason_1", value ? 1 : 0); }
        }

        public static bool IsBoughtSeason2
        {
            get { return PlayerPrefs.GetInt("IsBoughtSeason_2") == 1; }
            set { PlayerPrefs.SetInt("IsBoughtSeason_2", value ? 1 : 0); }
        }

        public static bool IsMute
        {
            get { return PlayerPrefs.GetInt("IsMute") == 1; }
            set { PlayerPrefs.SetInt("IsMute", value ? 1 : 0); }
        }

        /// <summary>
        /// Список всех покупок <see cref="PurchaseItem"/>
        /// </summary>
        public static string Purchases
        {
            get { return PlayerPrefs.GetString("Purchases"); }
            set { PlayerPrefs.SetString("Purchases", value); }
        }

        public static int Coins
        {
            // A missing key reads as 0 coins.
            get { return PlayerPrefs.GetInt("Coins"); }
            set
            {
                // The value is written before ChangeCoins is raised, so a handler that reads Coins
                // sees the new amount.
                PlayerPrefs.SetInt("Coins", value);
                var handle = ChangeCoins;
                if (handle != null) handle(value);
            }
        }

        #region Training

        public static bool IsPipeLoadingTrainingSuccess
        {
            get { return PlayerPrefs.GetInt("IsPipeLoadingTrainingSuccess") == 1; }
            set { PlayerPrefs.SetInt("IsPipeLoadingTrainingSuccess", value ? 1 : 0); }
        }

        public static bool IsElevatorLoadingTrainingSuccess
        {
            get { return PlayerPrefs.GetInt("IsElevatorLoadingTrainingSuccess") == 1; }
            set { PlayerPrefs.SetInt("IsElevatorLoadingTrainingSuccess", value ? 1 : 0); }
        }

        public static bool IsPipeUnloadingTrainingSuccess
        {
            get { return PlayerPrefs.GetInt("IsPipeUnloadingTrainingSuccess") == 1; }
            set { PlayerPrefs.SetInt("IsPipeUnloadingTrainingSuccess", value ? 1 : 0); }
        }

        public static bool IsIntermediateUnloadingTrainingSuccess
        {
            get { return PlayerPrefs.GetInt("IsIntermediateUnloadingTrainingSuccess") == 1; }
            set { PlayerPrefs.SetInt("IsIntermediateUnloadingTrainingSuccess", value ? 1 : 0); }
        }

        public static bool IsCarUpdateSettingsTrainingSuccess
        {
            get { return PlayerPrefs.GetInt("IsCarUpdateSettingsTrainingSuccess") == 1; }
            set { PlayerPrefs.SetInt("IsCarUpdateSettingsTrainingSuccess", value ? 1 : 0); }
        }

        public static bool IsCarUpdateColorTrainingSuccess
        {
            get { return PlayerPrefs.GetInt("IsCarUpdateColorTrainingSuccess") == 1; }
            set { PlayerPrefs.SetInt("IsCarUpdateColorTrainingSuccess", value ? 1 : 0); }
        }

        public static bool IsCarUpdateGraffitiTrainingSuccess
        {
            get { return PlayerPrefs.GetInt("IsCarUpdateGraffitiTrainingSuccess") == 1; }
            set { PlayerPrefs.SetInt("IsCarUpdateGraffitiTrainingSuccess", value ? 1 : 0); }
        }

        public static bool IsCarChangeColorTrainingSuccess
        {
            get { return PlayerPrefs.GetInt("IsCarChangeColorTrainingSuccess") == 1; }
            set { PlayerPrefs.SetInt("IsCarChangeColorTrainingSuccess", value ? 1 : 0); }
        }

        #endregion

        /// <summary>
        /// Прогресс по заездам для сезона
        /// </summary>
        public static string GetRacesProgress(int seasonId)
        {
            // Returns an empty string when the season has no saved entry; OpenCups decodes this
            // value as Base64.
            return PlayerPrefs.GetString("RacesProgress_" + seasonId);
        }

        /// <summary>
        /// Прогресс по заездам для сезона
        /// </summary>
        public static void SetRacesProgress(int seasonId, string value)
        {
            // This does not clear the OpenCups cache or raise ChangeOpenCups.
            PlayerPrefs.SetString("RacesProgress_" + seasonId, value);
        }

        /// <summary>
        /// Первые гонки для сезона
        /// </summary>
        public static string GetFirstRaces(int seasonId)
        {
            return PlayerPrefs.GetString("FirstRaces_" + seasonId);
        }

        /// <summary>
        /// Первые гонки для сезона
        /// </summary>
        public static void SetFirstRaces(int seasonId, string value)
        {
            PlayerPrefs.SetString("FirstRaces_" + seasonId, value);
        }

        /// <summary>
        /// Значения заданий на заезд
        /// </summary>
        public static string GetRacesTaskValue(int seasonId)
        {
            return PlayerPrefs.GetString("RacesTaskValue_" + seasonId);
        }

        /// <summary>
        /// Значения заданий на заезд
        /// </summary>
        public static void SetRacesTaskValue(int seasonId, string value)
        {
            PlayerPrefs.SetString("RacesTaskValue_" + seasonId, value);
        }

        public static string GetCarSpecifications(int carId)
        {
            // Returns the Base64 string written by SetCarSpecifications, or an empty string for a
            // car that was never saved.
            return PlayerPrefs.GetString("Car_" + carId);
        }

        public static void SetCarSpecifications(int carId, string value)
        {
            // The data is written before ChangeSpecifications is raised, so handlers can read it
            // back through GetCarSpecifications.
            PlayerPrefs.SetString("Car_" + carId, value);
            var handle = ChangeSpecifications;
            if (handle != null) handle(carId);
        }

        /// <summary>
        /// Текущая версия конфига
        /// </summary>
        public static string CurrentVersion
        {
            // Holds the raw AppVersion string saved by CheckLocalData. It is empty until the first
            // Load, and GetCurrentVersion(string) maps that empty value to 0.0.0.
            get { return PlayerPrefs.GetString("CurrentVersion"); }
            set { PlayerPrefs.SetString("CurrentVersion", value); }
        }

        public static string SelectedLanguage
        {
            get { return PlayerPrefs.GetString("SelectedLanguage"); }
            set { PlayerPrefs.SetString("SelectedLanguage", value); }
        }

        public static Version GetCurrentVersion(string value)
        {
            // A null or empty value, as on a fresh install, yields 0.0.0, which CheckLocalData
            // treats as older than any parsed version.
            if (String.IsNullOrEmpty(value))
                return new Version(0, 0, 0);
            // Expects a leading "v", then major.minor, a dash, a third number and another dash;
            // for "v1.2-3-abc" the groups give Version(1, 2, 3). Because of IgnoreCase, "V1.2-3-"
            // parses the same way.
            var regex = new System.Text.RegularExpressions.Regex(@"^v(\d+)\.(\d+)\-(\d+)\-",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match match = regex.Match(value);
            return new Version(int.Parse(match.Groups[1].Value),
                int.Parse(match.Groups[2].Value),
                int.Parse(match.Groups[3].Value));
        }

        public static void Load()
        {
            // Repeated calls in one session do nothing until ClearAll resets the flag.
            if (_isLoaded)return;
            Debug.Log("Configuration.Load()");
            // Runs before LoadLanguage because a reset inside it can delete the saved
            // SelectedLanguage.
            CheckLocalData();
            LoadLanguage();
            // Called after the stored data has been checked or seeded.
            GlobalCarCharacteristics.Load();
            _isLoaded = true;
        }

        public static void ClearAll()
        {
            _isLoaded = false;
            // Wipes every PlayerPrefs key, including CurrentVersion, so the next Load treats the
            // game as a fresh install and seeds start values again.
            PlayerPrefs.DeleteAll();
        }

        static void CheckLocalData()
        {
            bool isNewVersion = false;

            // currentVersion comes from the app build; oldVersion comes from the string saved last
            // time, or is 0.0.0 if there is none.
            Version currentVersion = GetCurrentVersion();
            Version oldVersion = GetCurrentVersion(CurrentVersion);

            if (oldVersion != currentVersion)
            {
                isNewVersion = true;

                #region Convert

                // A missing stored version parses to 0.0.0, which is below 0.0.1, so a fresh
                // install gets its start values here.
                if (oldVersion < new Version(0, 0, 1))
                    SetStartValues();

                #endregion

                // A non-empty stored version older than 1.0.0 wipes everything and restarts the
                // check. The recursive call then sees an empty version, seeds start values and
                // records the current version; the empty-string test keeps this branch from firing
                // a second time. Example: a stored "v0.9-3-x" parses to 0.9.3 and triggers the
                // reset.
                if (oldVersion < new Version(1, 0, 0) && !String.IsNullOrEmpty(CurrentVersion))
                {
                    Debug.Log("CurrentVersion less v1.0-0 reset config!");
                    PlayerPrefs.DeleteAll();
                    CheckLocalData();
                    return;
                }
                // The version is recorded after seeding, so the next launch with the same build
                // skips this block.
                CurrentVersion = AppVersion.Version;
            }

            // PlayerPrefs.Save runs only when something changed; on the reset path the recursive
            // call saves and this call returns before reaching here.
            if (isNewVersion)
                Save();
        }

        /// <summary>
        /// Установка стартовых настроек
        /// </summary>
        static void SetStartValues()
        {
            // Each season gets zero-filled progress and task arrays of 12, 15 and 18 bytes,
            // matching the lengths of its FirstRaces string below.
            SetRacesProgress(0, Convert.ToBase64String(new byte[12]));
            SetRacesProgress(1, Convert.ToBase64String(new byte[15]));
            SetRacesProgress(2, Convert.ToBase64String(new byte[18]));
            SetRacesTaskValue(0, Convert.ToBase64String(new byte[12]));
            SetRacesTaskValue(1, Convert.ToBase64String(new byte[15]));
            SetRacesTaskValue(2, Convert.ToBase64String(new byte[18]));

            SetFirstRaces(0, "111111111111");
            SetFirstRaces(1, "111111111111111");
            SetFirstRaces(2, "111111111111111111");

            // This goes through the setter, so ChangePetrol fires during seeding, and each
            // SetCarSpecifications call below raises ChangeSpecifications.
            PetrolValue = Constans.PetrolValueMax;
            const int startId = 0;
            // Car 0's array is also read through the CarSpecificationHelper keys: the values at
            // the body and wheel design keys are passed to PurchasesHelper.BuyDetail, along with
            // the fixed ids that follow.
            byte[] specifications = new byte[] { 0, 0, 0, 0, 0, 8, 0, 8, 0, 0 };
            SetCarSpecifications(startId, Convert.ToBase64String(specifications));
            PurchasesHelper.BuyCar(startId);
            PurchasesHelper.BuyDetail(startId, CarSpecificationHelper.DesignBodyKey, specifications[CarSpecificationHelper.DesignBodyKey]);
            PurchasesHelper.BuyDetail(startId, CarSpecificationHelper.DesignWheelKey, specifications[CarSpecificationHelper.DesignWheelKey]);
            PurchasesHelper.BuyDetail(startId, CarSpecificationHelper.DesignBodyKey, 23);
            PurchasesHelper.BuyDetail(startId, CarSpecificationHelper.DesignWheelKey, 21);
            PurchasesHelper.BuyDetail(startId, CarSpecificationHelper.DesignGraffitiKey, 1);
            //1
            const int startId1 = 1;
            // Cars 1 to 7 only get stored specifications; unlike car 0, no purchase calls are made
            // for them here.
            specifications = new byte[] { 0, 0, 0, 0, 0, 11, 11, 11, 0, 0 };
            SetCarSpecifications(startId1, Convert.ToBase64String(specifications));
            //2
            const int startId2 = 2;
            specifications = new byte[] { 0, 0, 0, 0, 0, 7, 8, 7, 0, 0 };
            SetCarSpecifications(startId2, Convert.ToBase64String(specifications));
            //3
            const int startId3 = 3;
            specifications = new byte[] { 0, 0, 0, 0, 0, 23, 0, 7, 0, 0 };
            SetCarSpecifications(startId3, Convert.ToBase64String(specifications));
            //4
            const int startId4 = 4;
            specifications = new byte[] { 0, 0, 0, 0, 0, 9, 7, 4, 0, 0 };
            SetCarSpecifications(startId4, Convert.ToBase64String(specifications));
            //5
            const int startId5 = 5;
            specifications = new byte[] { 0, 0, 0, 0, 0, 10, 4, 4, 0, 0 };
            SetCarSpecifications(startId5, Convert.ToBase64String(specifications));
            //6
            const int startId6 = 6;
            specifications = new byte[] { 0, 0, 0, 0, 0, 10, 7, 7, 0, 0 };
            SetCarSpecifications(startId6, Convert.ToBase64String(specifications));
            //7
            const int startId7 = 7;
            specifications = new byte[] { 0, 0, 0, 0, 0, 7, 5, 19, 0, 0 };
            SetCarSpecifications(startId7, Convert.ToBase64String(specifications));
        }

        private static void LoadLanguage()
        {
            LanguageManager languageManager = LanguageManager.Instance;
            // Returns without changing anything when the manager is absent or has no languages.
            if (languageManager == null || languageManager.NumberOfSupportedLanguages <= 0)
                return;
            // Keeps the language manager alive across scene loads.
            UnityEngine.Object.DontDestroyOnLoad(languageManager);
            // A language saved in SelectedLanguage takes precedence over the device culture.
            // Otherwise the device culture is used if the manager supports it, and if not, the
            // manager's current language is left in place.
            if (!String.IsNullOrEmpty(SelectedLanguage))
            {
                languageManager.ChangeLanguage(SelectedLanguage);
            }
            else
            {
                SmartCultureInfo currentLanguage = languageManager.GetDeviceCultureIfSupported();

                if (currentLanguage != null)
                    languageManager.ChangeLanguage(currentLanguage);
                else
                    Debug.Log("The device language is not available in the current application. Loading default.");
            }
        }

        /// <summary>
        /// Writes pending PlayerPrefs changes to disk; the property setters above do not call this
        /// themselves.
        /// </summary>
        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
