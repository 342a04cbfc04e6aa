/*
 * Fades a UI Image by replacing its color with the same RGB and a new alpha; RequireComponent
 * ensures the Image cached in Awake exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Trainings {
    [RequireComponent(typeof(Image))]
    public class TrainingItemImage : BaseTrainingItem {
        private Image _sprite;

        private void Awake() {
            _sprite = GetComponent<Image>();
        }

        protected override void SetAlpha(float value) {
            _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, value);
        }
    }
}
