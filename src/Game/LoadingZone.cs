/*
 * Unblocks stores one at a time while the car's body stays inside this trigger. Start blocks every
 * store, and blocked stores are skipped by the unloading zones. Each entry restarts Loading, which
 * waits LoadingTimeoutDelay, then unblocks each still-blocked store with LoadingStepDelay between
 * them. When the car leaves, IsLoading turns false and the loop stops at its next check.
 */
using System.Collections;
using UnityEngine;
using System.Linq;

namespace Assets.Scripts.Game {
    public class LoadingZone : MonoBehaviour {
        public BaseRaceController BaseMapController;

        public bool IsLoading { get; protected set; }

        public bool IsLoaded { get; protected set; }

        public float LoadingTimeoutDelay = 0.5f;

        public float LoadingStepDelay = 0.7f;

        void Start() {
            foreach (var store in BaseMapController.StoresController.Stores) {
                store.IsBlocked = true;
            }
        }

        private IEnumerator Loading() {
            yield return new WaitForSeconds(LoadingTimeoutDelay);

            // If the car left during the first wait, nothing is unblocked and IsLoaded is not
            // changed.
            if (!IsLoading) {
                yield break;
            }

            // The filter is lazy, so each store's flag is checked only when the loop reaches it.
            var stores = BaseMapController.StoresController.Stores.Where(s => s.IsBlocked);

            foreach (var store in stores) {
                store.IsBlocked = false;

                yield return new WaitForSeconds(LoadingStepDelay);

                // Leaving during a step still sets IsLoaded, even though some stores stay blocked.
                if (!IsLoading) {
                    IsLoaded = true;
                    yield break;
                }
            }

            yield return null;

            IsLoaded = true;
        }

        void OnTriggerExit2D(Collider2D other) {
            if (other.gameObject == BaseMapController.CarMovement2D.Body) {
                IsLoading = false;
            }
        }

        void OnTriggerEnter2D(Collider2D other) {
            if (other.gameObject == BaseMapController.CarMovement2D.Body) {
                IsLoading = true;
                // A loading still waiting from an earlier visit is stopped, so one runs at a time.
                StopAllCoroutines();
                StartCoroutine(Loading());
            }
        }
    }
}
