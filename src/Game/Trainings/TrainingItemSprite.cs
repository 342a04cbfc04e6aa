/*
 * Fades a SpriteRenderer by replacing its color with the same RGB and a new alpha;
 * RequireComponent ensures the renderer cached in Awake exists.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Trainings {
    [RequireComponent(typeof(SpriteRenderer))]
    public class TrainingItemSprite : BaseTrainingItem {
        private SpriteRenderer _sprite;

        private void Awake() {
            _sprite = GetComponent<SpriteRenderer>();
        }

        protected override void SetAlpha(float value) {
            _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, value);
        }
    }
}
