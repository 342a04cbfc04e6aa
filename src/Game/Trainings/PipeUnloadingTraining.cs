/*
 * Shows the pipe unloading hint and the back button arrow around the first unloading of a run,
 * until the player passes this training once. If the training was already passed or the hint
 * object is missing, Start disables the script; otherwise it logs a show event and subscribes to
 * the TrainingManager. Success records the flag that suppresses the hint afterwards.
 */
using System.Linq;
using GoogleMobileAnalytics;
using UnityEngine;

namespace Assets.Scripts.Game.Trainings{
    public class PipeUnloadingTraining : BaseTraining {
        private BaseTrainingItem _unloadingZoneInfo;
        private TrainingManager _trainingManager;
        /// <summary>
        /// Set at the first Unloading state and never cleared, so the back arrow appears only once.
        /// </summary>
        private bool _isFirst;
        
        private void Start() {
            enabled = !Configuration.IsPipeUnloadingTrainingSuccess;

            var unloadingZoneInfo = GameObject.FindGameObjectsWithTag("Training").FirstOrDefault(s => s.name == "PipeUnloadingTraining");
            if (unloadingZoneInfo != null) {
                _unloadingZoneInfo = unloadingZoneInfo.GetComponent<BaseTrainingItem>();
                unloadingZoneInfo.gameObject.SetActive(false);
            } else {
                enabled = false;
            }

            if (!enabled) {
                return;
            }
            GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "Training", "Show PipeUnloading");

            _trainingManager = GetComponent<TrainingManager>();
            _trainingManager.ChangeState += OnChangeState;
            _trainingManager.TrainingSuccess += OnTrainingSuccess;
        }

        private void OnTrainingSuccess() {
            GoogleAnalyticsControl.Instance.LogEvent("GameStatistics", "Training", "Success PipeUnloading");
            Configuration.IsPipeUnloadingTrainingSuccess = true;
        }

        private void OnChangeState(TrainingGameState state) {
            switch (state) {
                case TrainingGameState.Game:
                    // The hint shows on the way to the first unloading and hides after it.
                    if (_unloadingZoneInfo != null) {
                        _unloadingZoneInfo.SetActive(!_isFirst);
                    }
                    _trainingManager.BackButtonArrow.SetActive(false);
                    break;
                // In a run, Game shows the hint. The first Unloading also shows the back arrow and
                // sets _isFirst, and the next Game hides both. Any later Unloading brings the hint
                // back without the arrow.
                case TrainingGameState.Unloading:
                    if (_unloadingZoneInfo != null) {
                        _unloadingZoneInfo.SetActive(true);
                    }
                    if (!_isFirst) {
                        _isFirst = true;
                        _trainingManager.BackButtonArrow.SetActive(true);
                    }
                    break;
            }
        }
    }
}
