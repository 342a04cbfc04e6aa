/*
 * Shows a car's design on UI Images and reports which part the user picked. It implements the base
 * class's setters by loading sprites and hiding any Image whose sprite is missing. The graffiti
 * tint comes from the key cast to a colour part. The pick handlers raise ChangeSelectedDesignPart
 * with the specification key of the chosen part.
 */
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Cars
{
    public class EditorDesignCar : BaseDesignCar
    {
        public int Price;

        public DesignColorPart[] BodySupportedColors;
        public DesignColorPart[] CabinSupportedColors;
        public DesignColorPart[] WheelSupportedColors;
        public DesignGraffitiPart[] GraffitiSupported;

        public Image Body;

        public Image Cabin;

        public Image[] Wheels;

        public Image Graffiti;

        #region Event

        public override void SetBody(int key)
        {
            // An unassigned Image leaves that part alone instead of throwing, so a view may omit
            // parts.
            if (Body == null)
            {
                return;
            }

            var sprite = GetSprite(key, "Body");
            // A negative key or a missing resource disables the Image rather than showing it with
            // no sprite.
            Body.enabled = sprite != null;
            Body.sprite = sprite;
        }

        public override void SetCabin(int key)
        {
            if (Cabin == null)
            {
                return;
            }

            var sprite = GetSprite(key, "Cabin");
            Cabin.enabled = sprite != null;
            Cabin.sprite = sprite;
        }

        public override void SetWheel(int key)
        {
            if (Wheels == null)
            {
                return;
            }

            var sprite = GetSprite(key, "Wheel");
            // All wheel Images share one sprite and one visibility state; a null entry in the
            // array would throw.
            foreach (Image wheel in Wheels)
            {
                wheel.enabled = sprite != null;
                wheel.sprite = sprite;
            }
        }

        public override void SetGraffiti(int key)
        {
            if (Graffiti == null)
            {
                return;
            }

            var sprite = GetSprite(key, "Graffiti");
            Graffiti.enabled = sprite != null;
            Graffiti.sprite = sprite;
            if (sprite != null)
            {
                // Resizes the Image to the graffiti sprite's own pixel size; skipped when there is
                // no sprite.
                Graffiti.SetNativeSize();
            }
        }

        public override void SetGraffitiColor(int key)
        {
            if (Graffiti == null)
            {
                return;
            }

            var color = (DesignColorPart)key;
            // None resets the tint to white, which shows the sprite in its own colours; any other
            // value takes its colour from GetColor.
            Graffiti.color = color == DesignColorPart.None
                                  ? new Color(1, 1, 1)
                                  : color.GetColor();
        }

        public event ChangeSelectedDesignPart ChangeSelectedDesignPart;

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        private void OnChangeSelectedDesignPart(int key)
        {
            if (ChangeSelectedDesignPart != null)
            {
                ChangeSelectedDesignPart(key);
            }
        }

        public void OnSelectedBody()
        {
            Debug.Log("OnSelectedBody");
            // The argument is the specification key of the selected part.
            OnChangeSelectedDesignPart(CarSpecificationHelper.DesignBodyKey);
        }

        public void OnSelectedCabin()
        {
            Debug.Log("OnSelectedCabin");
            OnChangeSelectedDesignPart(CarSpecificationHelper.DesignCabinKey);
        }

        public void OnSelectedWheel()
        {
            Debug.Log("OnSelectedWheel");
            OnChangeSelectedDesignPart(CarSpecificationHelper.DesignWheelKey);
        }

        #endregion
    }
}
