/*
 * Shared settings read by each Store: the deadly objects, the death delay and the height below
 * which dead stores deactivate.
 */
using UnityEngine;

namespace Assets.Scripts.Game {
    public class StoresController : MonoBehaviour {
        public Store[] Stores;
        public GameObject[] DeadlyObjects;

        public float LoadingTimeoutDelay = 0.5f;
        public float LoadingStepDelay = 0.7f;
        public float DeathDelay = 1.5f;
        public float MinPositionY = -7f;
    }
}
