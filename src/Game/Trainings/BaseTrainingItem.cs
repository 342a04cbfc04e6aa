/*
 * Fades a hint in or out through SetAlpha in StepAnimation steps of about 1/60 second each, so 70
 * steps take about 1.17 seconds at normal time scale. Reversing SetActive mid-fade stops the
 * running coroutine at its next check.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Game.Trainings {
    public abstract class BaseTrainingItem : MonoBehaviour {
        protected abstract void SetAlpha(float value);

        public int StepAnimation = 70;

        public bool IsActive { get; private set; }

        public void SetActive(bool value) {
            if (IsActive == value) {
                return;
            }

            if (value) {
                SetAlpha(0f);
                gameObject.SetActive(true);
                StartCoroutine(Begin());
            }
            else {
                SetAlpha(1f);
                StartCoroutine(End());
            }
            // IsActive is assigned after StartCoroutine, but the coroutine only checks it after
            // its first yield, so it already sees the new value.
            IsActive = value;
        }

        protected BaseTrainingItem() {
        }

        private IEnumerator Begin() {
            for (float i = 0; i < StepAnimation; i++) {
                SetAlpha(i / StepAnimation);

                yield return new WaitForSeconds(0.01667f * Time.timeScale);

                if (!IsActive) {
                    break;
                }
            }

            yield return null;
        }

        private IEnumerator End() {
            for (float i = 0; i < StepAnimation; i++) {
                SetAlpha((StepAnimation - i) / StepAnimation);

                yield return new WaitForSeconds(0.01667f * Time.timeScale);

                if (IsActive) {
                    break;
                }
            }

            // After one more short wait, the object is hidden only if no SetActive(true) arrived
            // in the meantime.
            yield return new WaitForSeconds(0.01667f * Time.timeScale);
            if (!IsActive) {
                gameObject.SetActive(false);
            }

            yield return null;
        }
    }
}
