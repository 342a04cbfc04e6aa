/*
 * A cargo piece with a Rigidbody2D and a Collider2D. Touching any of the controller's
 * DeadlyObjects starts a death timer. After DeathDelay the store stops being alive and its
 * collider becomes a trigger, so it falls through, and once below MinPositionY it deactivates.
 * While it is alive, IsBlocked freezes it in place or releases it.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game {
    public class Store : MonoBehaviour {
        public StoreColor Color;

        public StoresController StoresController;

        private Collider2D _collider;
        private Rigidbody2D _rigidbody2D;
        private Transform _transform;

        /// <summary>
        /// Set on the first deadly contact, so later collisions do not start a second Death
        /// coroutine.
        /// </summary>
        private bool _isDeath;

        public Store() {
            IsLife = true;
        }

        public float RatePrice {
            get { return 1f; }
        }

        public int Price {
            // Mass truncated to an int, since RatePrice is 1: a mass of 2.7 gives a price of 2.
            get { return (int) (RatePrice * _rigidbody2D.mass); }
        }

        public bool IsLife { get; protected set; }
        public bool IsUnloading { get; set; }

        private bool _isBlocked;
        public bool IsBlocked {
            get { return _isBlocked; }
            set {
                // Only a real change of value runs Blocked or Unblocked.
                if (_isBlocked == value) {
                    return;
                }
                _isBlocked = value;

                if (_isBlocked) {
                    Blocked();
                } else {
                    Unblocked();
                }
            }
        }

        private void Awake() {
            _collider = GetComponent<Collider2D>();
            _rigidbody2D = GetComponent<Rigidbody2D>();
            _transform = transform;
        }

        private void OnCollisionEnter2D(Collision2D coll) {
            if (_isDeath) {
                return;
            }
            if (StoresController.DeadlyObjects.Any(s => s == coll.gameObject)) {
                _isDeath = true;
                StartCoroutine(Death());
            }
        }

        private IEnumerator Death() {
            yield return new WaitForSeconds(StoresController.DeathDelay);
            IsLife = false;
            _collider.isTrigger = true;
        }

        private void Update() {
            if (IsLife) {
                return;
            }
            if (_transform.position.y < StoresController.MinPositionY) {
                gameObject.SetActive(false);
            }
        }

        private void Blocked() {
            if (!IsLife) {
                return;
            }
            _collider.isTrigger = true;
            _rigidbody2D.constraints = RigidbodyConstraints2D.FreezeAll;
        }

        /// <summary>
        /// Clears every constraint, including any set in the Inspector, not only the FreezeAll that
        /// Blocked applied; a dead store is left unchanged.
        /// </summary>
        private void Unblocked() {
            if (!IsLife) {
                return;
            }
            _collider.isTrigger = false;
            _rigidbody2D.constraints = RigidbodyConstraints2D.None;
        }
    }
}
