/*
 * Shows the elevator loading hint during a run until the player passes this training once. Start
 * disables the script if the training was already passed or the hint object is missing; otherwise
 * it logs a show event and subscribes to the TrainingManager. StartGame fades the hint in, Loading
 * shows the forward arrow and EndLoading hides both. Success stores the flag that keeps the hint
 * off next time.
 */
using System.Linq;
using GoogleMobileAnalytics;
using UnityEngine;

namespace Assets.Scripts.Game.Trainings {
    public class ElevatorLoadingTraining : BaseTraining {
        private BaseTrainingItem _loadingZoneInfo;
        private TrainingManager _trainingManager;

        private void Start() {
            enabled = !Configuration.IsElevatorLoadingTrainingSuccess;

            // FindGameObjectsWithTag returns only active objects, so the hint must start active in
            // the scene; it is hidden right after being found.
            var loadingZoneInfo = GameObject.FindGameObjectsWithTag("Training").FirstOrDefault(s => s.name == "ElevatorTraining");
            if (loadingZoneInfo != null) {
                _loadingZoneInfo = loadingZoneInfo.GetComponent<BaseTrainingItem>();
                loadingZoneInfo.gameObject.SetActive(false);
            }
            else {
                enabled = false;
            }

            // Nothing is subscribed when the script is disabled, so the handlers below never run
            // in that case.
            if (!enabled) {
                return;
            }
            GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "Training", "Show ElevatorLoading");

            _trainingManager = GetComponent<TrainingManager>();
            _trainingManager.ChangeState += OnChangeState;
            _trainingManager.TrainingSuccess += OnTrainingSuccess;
        }

        private void OnTrainingSuccess() {
            GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "Training", "Success ElevatorLoading");
            Configuration.IsElevatorLoadingTrainingSuccess = true;
        }

        private void OnChangeState(TrainingGameState state) {
            switch (state) {
                case TrainingGameState.StartGame:
                    if (_loadingZoneInfo != null) {
                        _loadingZoneInfo.SetActive(true);
                    }
                    break;
                case TrainingGameState.Loading:
                    _trainingManager.ForwardButtonArrow.SetActive(true);
                    break;
                case TrainingGameState.EndLoading:
                    if (_loadingZoneInfo != null) {
                        _loadingZoneInfo.SetActive(false);
                    }
                    _trainingManager.ForwardButtonArrow.SetActive(false);
                    break;
            }
        }
    }
}
