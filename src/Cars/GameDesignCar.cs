/*
 * Shows a car's design in the scene through SpriteRenderers by implementing the base class's
 * setters. A negative key or a missing resource sets a null sprite, so that part is not drawn.
 * Unassigned renderers are skipped.
 */
using Assets.Scripts.GlobalSettings;
using UnityEngine;

namespace Assets.Scripts.Cars
{
    public class GameDesignCar : BaseDesignCar
    {
        public SpriteRenderer Body;

        public SpriteRenderer Cabin;

        public SpriteRenderer[] Wheels;

        public SpriteRenderer Graffiti;

        #region Event

        public override void SetBody(int key)
        {
            if (Body == null)
            {
                return;
            }

            Body.sprite = GetSprite(key, "Body");
        }

        public override void SetCabin(int key)
        {
            if (Cabin == null)
            {
                return;
            }

            Cabin.sprite = GetSprite(key, "Cabin");
        }

        public override void SetWheel(int key)
        {
            if (Wheels == null)
            {
                return;
            }

            var sprite = GetSprite(key, "Wheel");
            // Every wheel renderer gets the same sprite.
            foreach (var wheel in Wheels)
            {
                wheel.sprite = sprite;
            }
        }

        public override void SetGraffiti(int key)
        {
            if (Graffiti == null)
            {
                return;
            }

            Graffiti.sprite = GetSprite(key, "Graffiti");
        }

        public override void SetGraffitiColor(int key)
        {
            if (Graffiti == null)
            {
                return;
            }

            var color = (DesignColorPart)key;
            // Here None keeps the renderer's current tint rather than resetting it to white as the
            // editor view does.
            if (color != DesignColorPart.None)
            {
                Graffiti.color = color.GetColor();
            }
        }
        #endregion
    }
}
