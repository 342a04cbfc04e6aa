/*
 * Runs the in-game menus as a state machine over Game, PauseMenu and EndGame. Each action throws
 * InvalidOperationException when called from the wrong state. Once _isDelay is set, every action
 * returns early. Pausing sets the time scale to 0, while the end screen and scene navigation use
 * 0.0001. Escape, app pause and focus changes are mapped to these same actions.
 */
using System;
using Assets.Scripts.Cars.CarCharacteristics;
using Assets.Scripts.Common;
using Assets.Scripts.Helper;
using Assets.Scripts.Menu.Races;
using Assets.Scripts.Missions.MissionItems;
using GoogleMobileAnalytics;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game {
    public class GameUIController : BaseBeginEndAnimation {
        public Button ButtonPause;

        public GameObject PanelPauseMenu;

        public PanelEndGame PanelEndGame;

        public GameUIState State { get; private set; }

        private bool _isDelay;

        public GameUIController() {
            BeginAnimationName = "GameMenuBeginAnimation";
            EndAnimationName = "GameMenuEndAnimation";
        }

        private void Awake() {
            State = GameUIState.Game;
            ButtonPause.interactable = true;
            PanelEndGame.gameObject.SetActive(false);
            PanelPauseMenu.SetActive(false);

            // Completed comes from the base class. Its handler hides both panels and re-enables
            // the pause button.
            Completed += GameUIControllerOnCompleted;
        }

        /// <summary>
        /// Removes the handler added in Awake.
        /// </summary>
        private void Destroy() {
            Completed -= GameUIControllerOnCompleted;
        }

        private void GameUIControllerOnCompleted() {
            PanelEndGame.gameObject.SetActive(false);
            PanelPauseMenu.SetActive(false);
            ButtonPause.interactable = true;
        }

        public void ShowEndGame(IGameInfo gameInfo) {
            // Shows the end screen with no progress and zero coins, as used for a failed race.
            ShowEndGame(gameInfo, (RaceProgress)0, 0);
        }

        public void ShowEndGame(IGameInfo gameInfo, RaceProgress currentProgress, int coins) {
            if (_isDelay) {
                return;
            }

            if (State != GameUIState.Game) {
                throw new InvalidOperationException("ShowEndGame() State != GameUIState.Game State: " + State);
            }

            GoogleAnalyticsControl.Instance.LogScreen("EndGame");
            
            State = GameUIState.EndGame;

            Time.timeScale = 0.0001f;
            ButtonPause.interactable = false;
            PanelPauseMenu.SetActive(false);
            PanelEndGame.gameObject.SetActive(true);
            PanelEndGame.Init();

            CheckAnimation();

            // The result is shown at once. The new progress is applied only in the callback that
            // runs after the begin animation finishes.
            PanelEndGame.SetResult(gameInfo, coins);
            StartCoroutine(_animation.Play(BeginAnimationName, false, () => PanelEndGame.SetNewProgress(gameInfo, currentProgress, coins)));
        }

        public void SaveResultAndNext() {
            if (_isDelay) {
                return;
            }

            // Allowed only from the pause menu or the end screen.
            if (!(State == GameUIState.PauseMenu || State == GameUIState.EndGame)) {
                throw new InvalidOperationException("ShowEndGame() !(State == GameUIState.PauseMenu || State == GameUIState.EndGame) State: " + State);
            }

            var args = string.Format("SeasonId={0} RaceId={1} CarId={2}", Configuration.CurrentSeasonId, Configuration.CurrentRaceData == null ? 0 : Configuration.CurrentRaceData.RaceId, Configuration.CurrentCarId);

            GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "SaveResultAndNext", args);

            // Blocks every further menu action while the next scene loads.
            _isDelay = true;

            Time.timeScale = 0.0001f;

            StartCoroutine(LoadingController.NavigateToAsync(LoadingController.LoadingMenuName));
        }

        public void OnPause() {
            if (_isDelay) {
                return;
            }

            if (State != GameUIState.Game) {
                throw new InvalidOperationException("OnPause() State != GameUIState.Game State: " + State);
            }

            GoogleAnalyticsControl.Instance.LogScreen("GamePause");

            State = GameUIState.PauseMenu;

            // A pause stops time completely, unlike the end screen's 0.0001.
            Time.timeScale = 0f;
            ButtonPause.interactable = false;
            PanelEndGame.gameObject.SetActive(false);
            PanelPauseMenu.SetActive(true);

            CheckAnimation();

            StartCoroutine(_animation.Play(BeginAnimationName, false));
        }

        public void OnResume() {
            if (_isDelay) {
                return;
            }

            if (State != GameUIState.PauseMenu) {
                throw new InvalidOperationException("OnResume() State != GameUIState.PauseMenu State: " + State);
            }

            GoogleAnalyticsControl.Instance.LogScreen("Game");

            ButtonPause.interactable = true;
            State = GameUIState.Game;
            // Restores normal time before the menu closes.
            Time.timeScale = 1;

            EndCompleted();
        }

        public void OnGoBack() {
            if (_isDelay) {
                return;
            }

            if (!(State == GameUIState.PauseMenu || State == GameUIState.EndGame)) {
                throw new InvalidOperationException("ShowEndGame() !(State == GameUIState.PauseMenu || State == GameUIState.EndGame) State: " + State);
            }

            var args = string.Format("SeasonId={0} RaceId={1} CarId={2}", Configuration.CurrentSeasonId, Configuration.CurrentRaceData == null ? 0 : Configuration.CurrentRaceData.RaceId, Configuration.CurrentCarId);

            GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "LeaveGame", args);

            _isDelay = true;

            Time.timeScale = 0.0001f;

            StartCoroutine(LoadingController.NavigateToAsync(LoadingController.LoadingMenuName));
        }

        public void OnRestart() {
            if (_isDelay) {
                return;
            }

            if (!(State == GameUIState.PauseMenu || State == GameUIState.EndGame)) {
                throw new InvalidOperationException("ShowEndGame() !(State == GameUIState.PauseMenu || State == GameUIState.EndGame) State: " + State);
            }

            var args = string.Format("SeasonId={0} RaceId={1} CarId={2}", Configuration.CurrentSeasonId, Configuration.CurrentRaceData == null ? 0 : Configuration.CurrentRaceData.RaceId, Configuration.CurrentCarId);

            GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "RestartGame", args);

            _isDelay = true;

            Time.timeScale = 0.0001f;

            // A restart costs fuel, based on the car's fuel-consumption upgrade count and upgrade
            // limit.
            var carId = Configuration.CurrentCarId;
            
            var characteristic = GlobalSettings.GlobalCarCharacteristics.GetCharacteristic(carId);

            // The number of fuel-consumption upgrades bought for this car.
            var count = CarSpecificationHelper.Get(carId, CarSpecificationHelper.FuelConsumptionKey);

            var max = characteristic.CountImprovements.PetrolConsumption;

            var consumption = characteristic.FuelConsumption.GetNormalValue(count, max);

            // If nothing would be left, the menu loads instead and no fuel is taken. With
            // PetrolValue 10 and consumption 3.7, the check sees 6.3, and PetrolValue becomes 10 -
            // 3 = 7, since the cost is truncated. With 3 and 3 the check sees 0, so the menu
            // loads.
            if (Configuration.PetrolValue - consumption <= 0f) {
                StartCoroutine(LoadingController.NavigateToAsync(LoadingController.LoadingMenuName));
            }
            else {
                Configuration.PetrolValue -= (int)consumption;

                StartCoroutine(LoadingController.NavigateToAsync(LoadingController.LoadingGameName));
            }
        }

        /// <summary>
        /// Escape runs whatever action fits the current state: resume from pause, pause during the
        /// game, or leave from the end screen.
        /// </summary>
        void Update() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                switch (State) {
                    case GameUIState.PauseMenu:
                        OnResume();
                        break;

                    case GameUIState.Game:
                        OnPause();
                        break;

                    case GameUIState.EndGame:
                        OnGoBack();
                        break;

                    default:
                        throw new NotImplementedException("Unknown state: " + State);
                }
            }
        }

        private void OnApplicationPause(bool pauseState) {
            // The game pauses only if it was in the Game state. Settings are saved on every app
            // pause.
            if (pauseState && State == GameUIState.Game) {
                OnPause();
            }

            if (pauseState) {
                Configuration.Save();
            }
        }

        private void OnApplicationFocus(bool focusStatus) {
            // Regaining focus while in the Game state opens the pause menu. Losing focus saves
            // settings.
            if (focusStatus && State == GameUIState.Game) {
                OnPause();
            }

            if (!focusStatus) {
                Configuration.Save();
            }
        }
    }
}
