/*
 * Component holding a camera reference and a vector that defaults to (1, 0, 0).
 */
using UnityEngine;

namespace Assets.Scripts.Game {
    public class LayerRaceController : MonoBehaviour {
        public Camera Camera;

        public Vector3 SmoothCamera = new Vector3(1f, 0f, 0f);
    }
}
