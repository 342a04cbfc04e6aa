/*
 * Shows Progress by scaling ProgressBody along x relative to its scale at Awake, including in edit
 * mode; for example, a Progress of 0.5 halves the starting width.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Controls
{
    [ExecuteInEditMode]
    public class ProgressBarBehavior : MonoBehaviour
    {
        [Range(0, 1)]
        public float Progress;
        public RectTransform ProgressBody; //тело прогресса

        private float _oldProgress;

        private Vector3 _startScale;

        void Awake()
        {
            _startScale = ProgressBody.localScale;
        }

        void OnGUI()
        {
            // Changes under 0.001 are skipped, so the scale is not rewritten on every GUI event.
            if (Math.Abs(_oldProgress - Progress) < 0.001)
                return;
            _oldProgress = Progress;
            ProgressBody.localScale = new Vector3(_startScale.x*Progress, _startScale.y, _startScale.z);
        }
    }
}
