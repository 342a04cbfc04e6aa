/*
 * Turns a held key, or the left mouse button held while the pointer is over this object's
 * collider, into a pedal angle. The angle rises at SpeedAngle degrees per second up to MaxAngle,
 * falls back to zero on release and rotates Sprite about its local X axis. Power gives the angle
 * as a fraction from 0 to 1.
 */
using UnityEngine;

namespace Assets.Scripts.Game {
    public class PedalLogic : MonoBehaviour {
        private bool _isMouseEnter;
        private bool _isKeyEnter;
        private float _angle;

        public GameObject Sprite;
        public KeyCode KeyCode;

        [Range(0f, 90f)]
        public float MaxAngle = 55f;

        [Range(0f, 500f)]
        public float SpeedAngle = 140f;

        public float Power {
            get { return _angle / MaxAngle; }
        }

        private void Update() {
            if (Input.GetKeyDown(KeyCode)) {
                _isKeyEnter = true;
            }
            if (Input.GetKeyUp(KeyCode)) {
                _isKeyEnter = false;
            }

            bool isPressed = _isMouseEnter && Input.GetMouseButton(0) || _isKeyEnter;
            if (!isPressed && _angle <= 0f) return;
            if (!isPressed) {
                if (_angle < 0f) return;
                _angle -= SpeedAngle*Time.deltaTime;
            } else {
                if (_angle > MaxAngle) return;
                _angle += SpeedAngle*Time.deltaTime;
            }

            // The angle is clamped after the step because one frame can overshoot; with the
            // defaults, a full press takes 55 / 140, about 0.39 seconds.
            if (_angle < 0f) {
                _angle = 0f;
            }
            if (_angle > MaxAngle) {
                _angle = MaxAngle;
            }
            Sprite.transform.localRotation = Quaternion.AngleAxis(_angle, Vector3.right);
        }

        private void OnMouseEnter() {
            _isMouseEnter = true;
        }

        private void OnMouseExit() {
            _isMouseEnter = false;
        }
    }
}
