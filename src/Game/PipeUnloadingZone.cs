/*
 * After UnloadingTimeoutDelay, pushes a store with an impulse every UnloadingStepDelay seconds
 * until it is blocked, dead or no longer unloading.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Game {
    public class PipeUnloadingZone : BaseUnloadingZone {
        public float UnloadingTimeoutDelay = 0.5f;
        public float UnloadingStepDelay = 0.1f;
        public float UnloadingStoreForce = 0.15f;

        protected override IEnumerator UnloadingStore(Store store) {
            yield return new WaitForSeconds(UnloadingTimeoutDelay);

            Rigidbody2D storeRigidbody2D = store.GetComponent<Rigidbody2D>();
            while (true) {
                if (store.IsBlocked || !store.IsLife || !store.IsUnloading) {
                    yield break;
                }

                Vector3 direction = Vector3.Normalize(store.transform.position - UnloadingPoint.transform.position);
                // Scaling by mass gives every store the same velocity change; with gravity.y at
                // -9.81 and a force of 0.15, that is about 1.47 units per second toward
                // UnloadingPoint per step.
                Vector3 force = direction*Physics2D.gravity.y*storeRigidbody2D.mass*UnloadingStoreForce;
                storeRigidbody2D.AddForce(force, ForceMode2D.Impulse);

                yield return new WaitForSeconds(UnloadingStepDelay);
            }
        }
    }
}
