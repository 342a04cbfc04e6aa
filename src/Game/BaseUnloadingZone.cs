/*
 * Records the cargo stores that pass through a trigger area and hands each one to a per-subclass
 * unloading coroutine. When a collider enters, the matching store from StoresController is flagged
 * as unloading and UnloadingStore starts; when it leaves, the flag is cleared. A store finished at
 * UnloadingPoint is added once to FinishedStores, which GameController reads when the game ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game {
    public abstract class BaseUnloadingZone : MonoBehaviour {
        public StoresController StoresController;
        public Camera GameCamera;
        public UnloadingPoint UnloadingPoint;

        public List<Store> FinishedStores { get; protected set; }

        public bool IsUnloading { get; protected set; }

        protected BaseUnloadingZone() {
            FinishedStores = new List<Store>();
        }

        void Awake() {
            UnloadingPoint.FinishedStore += OnFinishedStore;
        }

        private void OnFinishedStore(Store store) {
            if (store != null && !FinishedStores.Contains(store)) {
                FinishedStores.Add(store);
            }
        }

        protected abstract IEnumerator UnloadingStore(Store store);

        void OnTriggerExit2D(Collider2D other) {
            // Only stores that are not blocked and still alive are matched, by comparing the
            // store's game object with the collider's.
            var store = StoresController.Stores.FirstOrDefault(s => !s.IsBlocked && s.IsLife && s.gameObject == other.gameObject);

            if (store != null) {
                store.IsUnloading = false;
            }

            // The zone's own flag is cleared on any exit, even when no store matched.
            IsUnloading = false;
        }

        void OnTriggerEnter2D(Collider2D other) {
            var store = StoresController.Stores.FirstOrDefault(s => !s.IsBlocked && s.IsLife && s.gameObject == other.gameObject);

            if (store != null) {
                store.IsUnloading = true;

                StartCoroutine(UnloadingStore(store));
            }

            IsUnloading = true;
        }
    }
}
