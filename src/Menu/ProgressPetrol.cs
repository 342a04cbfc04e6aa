/*
 * Shows a fraction from 0 to 1 by sizing each viewport to that share of OriginSizeY. Because of
 * ExecuteInEditMode, this also happens in the editor.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Menu
{
    [ExecuteInEditMode]
    public class ProgressPetrol : MonoBehaviour
    {
        #region Fields

        [Range(0f, 1f)]
        public float Value;

        private float _oldValue;

        public RectTransform[] Viewports;
        
        public float OriginSizeY;

        #endregion

        #region UnityMethods

        private void Start()
        {
            _oldValue = Value;
            SetValue(Value);
        }
        
        private void SetValue(float value)
        {
            foreach (var viewport in Viewports)
            {
                // Example: Value 0.5 and OriginSizeY 200 set both the y offset and the height to
                // 100.
                viewport.anchoredPosition = new Vector3(0,OriginSizeY*value,0);
                viewport.sizeDelta = new Vector2(viewport.sizeDelta.x,OriginSizeY*value);
            }
        }

        private void OnGUI()
        {
            // Changes smaller than 0.001 are ignored, so the layout is rewritten only when Value
            // really moves.
            if (Math.Abs(Value - _oldValue) < 0.001)
            {
                return;
            }
            _oldValue = Value;
            SetValue(Value);
        }

        #endregion
    }
}
