/*
 * Fades every SpriteRenderer on this object and its children together. The list is taken once in
 * Awake and skips inactive children, so renderers that become active or are added later are not
 * faded.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Trainings {
    public class TrainingItemsSprite : BaseTrainingItem {
        private SpriteRenderer[] _sprites;
      
        private void Awake() {
            _sprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
        }

        protected override void SetAlpha(float value) {
            foreach (SpriteRenderer sprite in _sprites) {
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, value);
            }
        }
    }
}
