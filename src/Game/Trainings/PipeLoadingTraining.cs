/*
 * Drives the pipe loading hint until the player passes this training once. Start disables the
 * script if the training was already passed or the hint object is missing; otherwise it logs a
 * show event and subscribes to the TrainingManager. The handlers switch the hint, both arrows and
 * the forward button across StartGame, Loading, EndLoading and Game. Success stores the flag that
 * keeps the hint off next time.
 */
using System.Linq;
using GoogleMobileAnalytics;
using UnityEngine;

namespace Assets.Scripts.Game.Trainings {
    public class PipeLoadingTraining : BaseTraining {
        private BaseTrainingItem _loadingZoneInfo;
        private TrainingManager _trainingManager;

        private void Start() {
            enabled = !Configuration.IsPipeLoadingTrainingSuccess;

            var loadingZoneInfo = GameObject.FindGameObjectsWithTag("Training").FirstOrDefault(s => s.name == "PipeLoadingTraining");
            if (loadingZoneInfo != null) {
                _loadingZoneInfo = loadingZoneInfo.GetComponent<BaseTrainingItem>();
                loadingZoneInfo.gameObject.SetActive(false);
            } else {
                enabled = false;
            }

            // Handlers are attached only past this point, so a disabled script leaves the manager
            // untouched.
            if (!enabled) {
                return;
            }
            GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "Training", "Show PipeLoading");

            _trainingManager = GetComponent<TrainingManager>();
            _trainingManager.ChangeState += OnChangeState;
            _trainingManager.TrainingSuccess += OnTrainingSuccess;
        }

        private void OnTrainingSuccess() {
            GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "Training", "Success PipeLoading");
            Configuration.IsPipeLoadingTrainingSuccess = true;
        }

        private void OnChangeState(TrainingGameState state) {
            switch (state) {
                case TrainingGameState.StartGame:
                    if (_loadingZoneInfo != null) {
                        _loadingZoneInfo.SetActive(true);
                    }
                    _trainingManager.BackButtonArrow.SetActive(true);
                    // The forward button stays disabled, with the back arrow shown, from StartGame
                    // until the Loading state enables it again.
                    _trainingManager.ForwardButton.enabled = false;
                    break;
                case TrainingGameState.Loading:
                    _trainingManager.BackButtonArrow.SetActive(false);
                    _trainingManager.ForwardButton.enabled = true;
                    break;
                case TrainingGameState.EndLoading:
                    if (_loadingZoneInfo != null) {
                        _loadingZoneInfo.SetActive(false);
                    }
                    // Once loading ends, the hint fades out and the forward arrow shows until the
                    // Game state hides it.
                    _trainingManager.ForwardButtonArrow.SetActive(true);
                    break;
                case TrainingGameState.Game:
                    _trainingManager.ForwardButtonArrow.SetActive(false);
                    break;
            }
        }
    }
}
