/*
 * Sets up one race, drives it frame by frame, and scores it at the end. Awake takes the car and
 * race either from Resources prefabs (IsLoading) or from tagged scene objects, then links the race
 * controller to this object and the car. Update passes pedal power to the car and, while the game
 * runs with IsLoading, advances the mission and GameTime. EndGame runs only once: it collects the
 * finished stores from each unloading zone, then turns mission results into coins and star
 * progress, saves them in Configuration, logs analytics and opens the end screen. Through
 * IGameInfo, missions can read time, cargo counts and the car id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Cars;
using Assets.Scripts.Common;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using Assets.Scripts.Menu.Races;
using Assets.Scripts.Missions;
using Assets.Scripts.Missions.MissionItems.MainMissions;
using GoogleMobileAnalytics;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Game {
    public class GameController : MonoBehaviour, Assets.Scripts.Missions.MissionItems.IGameInfo {
        public bool IsLoading;

        public PedalLogic PedalGas;
        public PedalLogic PedalBrake;

        public GameUIController GameUIController;

        private CarMovement2D _carMovement2D;
        private BaseRaceController _raceController;
        private MissionForRace _mission;
        private int _seasonId;
        private int _raceId;
        private bool _isEndGame;
        private GameObject _buttonPause;

        private void Awake() {
            Configuration.Load();

            // The prefab path comes from the current car id, so each car needs a matching
            // Car_GameModel resource.
            var car = IsLoading ? (GameObject)Instantiate(Resources.Load("Data/Cars/Car_" + Configuration.CurrentCarId + "/Car_GameModel")) : GameObject.FindWithTag("Car");

            CarId = Configuration.CurrentCarId;

            var gameDesignCar = car.GetComponent<GameDesignCar>();
            gameDesignCar.Init();

            _carMovement2D = car.GetComponent<CarMovement2D>();

            _seasonId = Configuration.CurrentSeasonId;
            // With no current race data the race id falls back to 0.
            _raceId = Configuration.CurrentRaceData == null ? 0 : Configuration.CurrentRaceData.RaceId;

            var raceGO = IsLoading ? (GameObject)Instantiate(Resources.Load("Data/Races/Season_" + _seasonId + "/Race_" + _raceId)) : GameObject.FindWithTag("Race");

            _raceController = raceGO.GetComponent<BaseRaceController>();
            _raceController.CarMovement2D = _carMovement2D;
            _raceController.GameController = this;

            if (IsLoading) {
                // A mission exists only when IsLoading is set. Update and EndGame both check
                // IsLoading before they use _mission, which stays null otherwise.
                _mission = MissionForRaces.Missions[_seasonId][_raceId];

                _mission.StartGame();
            }

            CountCargoItems = _raceController.StoresController.Stores.Length;
            // One list per unloading zone, indexed in the same order as UnloadingZones and filled
            // by EndGame.
            CountCargoItemsDelivered = new List<List<Store>>(_raceController.UnloadingZones.Length);
            for (int i = 0; i < _raceController.UnloadingZones.Length; i++) {
                CountCargoItemsDelivered.Add(new List<Store>());
            }

            // This object is looked up by name and may be missing; Start falls back to screen
            // corners when it is.
            _buttonPause = GameObject.Find("ButtonPause");
        }

        private void Start() {
            GoogleAnalyticsControl.Instance.LogScreen("Game");

            // The pedals mirror the pause button's position. For a button at (4, 3), gas goes to
            // (4, -3) and brake to (-4, -3); each pedal keeps its own z.
            if (_buttonPause != null) {
                var position = _buttonPause.transform.position;
                PedalGas.transform.position = new Vector3(position.x, -position.y, PedalGas.transform.position.z);
                PedalBrake.transform.position = new Vector3(-position.x, -position.y, PedalBrake.transform.position.z);
            }
            else {
                // Without a pause button, each pedal sits 50 pixels in from a bottom screen
                // corner: gas on the right, brake on the left.
                var camera = Camera.main;

                var gasTransform = new Vector3(camera.pixelWidth - 50, 50);
                var pointGas = camera.ScreenToWorldPoint(gasTransform);

                var brakeTransform = new Vector3(50, 50);
                var pointBrake = camera.ScreenToWorldPoint(brakeTransform);

                PedalGas.transform.position = new Vector3(pointGas.x, pointGas.y, PedalGas.transform.position.z);
                PedalBrake.transform.position = new Vector3(pointBrake.x, pointBrake.y, PedalBrake.transform.position.z);
            }

            if (IsLoading) {
                var args = string.Format("SeasonId={0} RaceId={1}", _seasonId, _raceId);

                GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "StartGame", args);

                // Holds one character per race. A '1' at _raceId marks a race not started before;
                // it is switched to '0' and saved, so FirstStartGame is logged once per race.
                var racesFirst = Configuration.GetFirstRaces(_seasonId).ToArray();

                var isFirst = racesFirst[_raceId] == '1';

                if (isFirst) {
                    racesFirst[_raceId] = '0';
                    var racesFirstStr = new string(racesFirst);
                    Configuration.SetFirstRaces(_seasonId, racesFirstStr);

                    GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "FirstStartGame", args);
                }
            }
        }

        private void Update() {
            // Forces a garbage collection on every 60th frame.
            if (Time.frameCount % 60 == 0) {
                GC.Collect();
            }

            // Each pedal is null-checked separately; a missing pedal leaves the car's last power
            // value in place.
            if (PedalGas != null) {
                _carMovement2D.PowerGas = PedalGas.Power;
            }

            if (PedalBrake != null) {
                _carMovement2D.PowerBrake = PedalBrake.Power;
            }

            if (!_isEndGame && IsLoading) {
                _mission.UpdateGame(this);

                GameTime += Time.deltaTime;
            }
        }

        public bool IsFly {
            get { return _carMovement2D.IsFly; }
        }

        public double GameTime { get; private set; }

        public int CountCargoItems { get; private set; }
        public List<List<Store>> CountCargoItemsDelivered { get; private set; }

        public int CarId { get; private set; }

        public void EndGame() {
            // Later calls do nothing, so zone results are copied and rewards are granted only
            // once.
            if (_isEndGame) {
                return;
            }

            _isEndGame = true;

            // Copies each zone's finished stores into the same index of CountCargoItemsDelivered.
            for (int i = 0; i < _raceController.UnloadingZones.Length; i++) {
                CountCargoItemsDelivered[i].AddRange(_raceController.UnloadingZones[i].FinishedStores);
            }

            if (IsLoading) {
                _mission.EndGame(this);

                var result = CalculateRaceResult();
                // A positive coin result counts as success. Zero or less takes the fail branch,
                // which saves nothing.
                if (result > 0) {
                    RaceProgress oldValue, currentValue, newValue;

                    CalculateCups(_mission, out oldValue, out currentValue, out newValue);

                    Debug.Log("SetCups oldValue: " + oldValue + " currentValue: " + currentValue +
                              " newValue: " + newValue);

                    // RaceProgress values are compared numerically here. OpenCups is logged only
                    // when this run's progress is above the saved one.
                    if (oldValue < currentValue) {
                        GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "OpenCups",
                            Configuration.OpenCups.ToString());
                    }

                    var args = string.Format("SeasonId={0} RaceId={1} CarId={2}", _seasonId, _raceId, _carMovement2D.CarId);

                    GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "GameOver Success", args);

                    args = string.Format("SeasonId={0} RaceId={1} Progress={2}", _seasonId, _raceId, currentValue);

                    GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "GameOver Success Progress", args);

                    string str;
                    var importantDelivery = _mission.Items.OfType<LongDistanceTansportation>().FirstOrDefault();

                    if (importantDelivery != null) {
                        str = string.Format("SeasonId={0} RaceId={1} GameTime={2} LongDistanceResult={3}", _seasonId, _raceId, GameTime.ToString("##0"), importantDelivery.Result.ToString("0.0"));
                    }
                    else {
                        str = string.Format("SeasonId={0} RaceId={1} GameTime={2}", _seasonId, _raceId, GameTime.ToString("##0"));
                    }

                    GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "GameOver Success GameTime", str);

                    Configuration.Coins += result;

                    // Race progress is saved as a base64 byte array with one byte per race id.
                    // Only this race's byte is replaced with newValue.
                    var values = Convert.FromBase64String(Configuration.GetRacesProgress(_seasonId));
                    values[_raceId] = (byte)newValue;
                    Configuration.SetRacesProgress(_seasonId, Convert.ToBase64String(values));

                    Configuration.OnChangeOpenCups();

                    Configuration.Save();

                    Configuration.CountRaceForSession++;

                    if (GameUIController != null) {
                        GameUIController.ShowEndGame(this, currentValue, result);
                    }
                }
                else {
                    var args = string.Format("SeasonId={0} RaceId={1} CarId={2}", _seasonId, _raceId, _carMovement2D.CarId);

                    GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "GameOver Fail", args);

                    if (GameUIController != null) {
                        GameUIController.ShowEndGame(this);
                    }
                }
            }
        }

        /// <summary>
        /// Weights delivered cargo by zone index and scales the race's coin maximum. maxPoints is
        /// the sum of all store prices times the zone count, and zone i counts its finished prices
        /// times (i + 1). For prices 10 and 20 and two zones, maxPoints is 60. Delivering 10 to
        /// zone 0 and 20 to zone 1 gives 10 + 40 = 50, so coinsResult is about 0.83. The result is
        /// then maxCoins × coinsResult × (1 + summed mission results) × (day bonus + 100) / 100,
        /// truncated to int. For example, 100 × 0.5 × 1.4 × 1.2 gives 84.
        /// </summary>
        private int CalculateRaceResult() {
            var maxCoins = RaceSettings.RaceCoins[_seasonId][_raceId];

            var maxPoints = (float)_raceController.StoresController.Stores.Sum(s => s.Price) * _raceController.UnloadingZones.Length;

            Debug.Log("Coins maxPoints: " + maxPoints);

            var currentPoints = (float)_raceController.UnloadingZones.Select((t, i) => t.FinishedStores.Sum(s => s.Price) * (i + 1)).Sum();

            Debug.Log("Coins currentPoints: " + currentPoints);

            var coinsResult = currentPoints/maxPoints;

            var missionResult = _mission.Items.Sum(s => s.Result);

            var result = (int)(maxCoins * coinsResult * (1 + missionResult) * (DayBonusSettings.GetBonusByDay() + 100f) / 100f);

            Debug.Log("CalculateRaceResult result: " + result + " coinsResult: " + coinsResult + " missionResult: " + missionResult);

            return result;
        }

        /// <summary>
        /// Needs at least three mission items. Item 0 gives a tier: at least 0.9 is OpenStar3, at
        /// least 0.5 is OpenStar2, at least 0.333 is OpenStar1, and anything lower is None. Items 1
        /// and 2 each add OpenStar4 or OpenStar5 when their result is 1 or more. oldValue is read
        /// from the saved progress byte. currentValue holds only this run's stars. newValue merges
        /// both, so stars already earned are not lost.
        /// </summary>
        private void CalculateCups(MissionForRace mission, out RaceProgress oldValue, out RaceProgress currentValue, out RaceProgress newValue) {
            var racesCompleted = Convert.FromBase64String(Configuration.GetRacesProgress(_seasonId));
            oldValue = (RaceProgress)racesCompleted[_raceId];

            Debug.Log("CalculateCups oldValue: " + oldValue);
            Debug.Log("CalculateCups mission.Items[0].Result: " + mission.Items[0].Result);

            currentValue = RaceProgress.None;

            if (mission.Items[0].Result >= 0.9f) {
                currentValue = RaceProgress.OpenStar3;
            }
            else if (mission.Items[0].Result >= 0.5f) {
                currentValue = RaceProgress.OpenStar2;
            }
            else if (mission.Items[0].Result >= 0.333f) {
                currentValue = RaceProgress.OpenStar1;
            }

            Debug.Log("CalculateCups currentValue: " + currentValue);

            // Saved tier flags are tested in the order OpenStar1, OpenStar2, OpenStar3. At the
            // first one found, newValue takes currentValue if it compares at least as high as that
            // tier; otherwise it takes that tier.
            if (oldValue.HasFlag(RaceProgress.OpenStar1)) {
                newValue = currentValue >= RaceProgress.OpenStar1 ? currentValue : RaceProgress.OpenStar1;
            }
            else if (oldValue.HasFlag(RaceProgress.OpenStar2)) {
                newValue = currentValue >= RaceProgress.OpenStar2 ? currentValue : RaceProgress.OpenStar2;
            }
            else if (oldValue.HasFlag(RaceProgress.OpenStar3)) {
                newValue = currentValue >= RaceProgress.OpenStar3 ? currentValue : RaceProgress.OpenStar3;
            }
            else {
                newValue = currentValue >= RaceProgress.None ? currentValue : RaceProgress.None;
            }

            Debug.Log("CalculateCups newValue1: " + newValue);

            if (mission.Items[1].Result >= 1f) {
                currentValue |= RaceProgress.OpenStar4;
            }

            // Once earned, OpenStar4 stays set. A replay with item 1 below 1 keeps it in newValue,
            // even though currentValue lacks it.
            if (oldValue.HasFlag(RaceProgress.OpenStar4)) {
                newValue = newValue | RaceProgress.OpenStar4;
            }
            else {
                Debug.Log("CalculateCups mission.Items[1].Result: " + mission.Items[1].Result);

                if (mission.Items[1].Result >= 1f) {
                    newValue = newValue | RaceProgress.OpenStar4;
                }
            }

            Debug.Log("CalculateCups newValue2: " + newValue);

            if (mission.Items[2].Result >= 1f) {
                currentValue |= RaceProgress.OpenStar5;
            }

            // OpenStar5 is kept the same way, based on item 2.
            if (oldValue.HasFlag(RaceProgress.OpenStar5)) {
                newValue = newValue | RaceProgress.OpenStar5;
            }
            else {
                Debug.Log("CalculateCups mission.Items[2].Result: " + mission.Items[2].Result);

                if (mission.Items[2].Result >= 1f) {
                    newValue = newValue | RaceProgress.OpenStar5;
                }
            }

            Debug.Log("CalculateCups oldValue: " + oldValue + " currentValue: " + currentValue + " newValue: " + newValue);
        }
    }
}
