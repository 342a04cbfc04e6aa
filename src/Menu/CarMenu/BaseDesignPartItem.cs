/*
 * Base for one entry in a car design palette. A controller assigns BaseCarDesign and calls Init
 * with a key and a bought flag, then toggles IsActive. The entry mirrors IsActive onto its
 * highlight and its panel scale.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Menu.CarMenu
{
    [ExecuteInEditMode]
    public abstract class BaseDesignPartItem : MonoBehaviour
    {
        public BaseCarDesign BaseCarDesign { get; set; }

        public int Key { get; protected set; }

        public bool IsActive { get; set; }

        public GameObject PriceIndicator;

        /// <summary>
        /// Null until the first OnGUI pass, so the visuals are applied on that first pass and
        /// afterwards only when IsActive changes.
        /// </summary>
        private bool? _oldIsActive;

        public GameObject ActiveTemplate;

        public Vector3 ActiveScale;

        public Image Panel;

        private void OnGUI()
        {
            if (!_oldIsActive.HasValue || _oldIsActive.Value != IsActive)
            {
                _oldIsActive = IsActive;
                ActiveTemplate.SetActive(IsActive);
                
                Panel.transform.localScale = IsActive ? ActiveScale : Vector3.one;
            }
        }

        /// <summary>
        /// The controllers multiply this by the current car's Price to get the entry's price.
        /// </summary>
        public abstract float RatePrice { get; }

        /// <summary>
        /// Событие нажатия на деталь  
        /// </summary>
        public abstract void OnClick();

        public abstract void Init(int key, bool isBuy);
    }
}
