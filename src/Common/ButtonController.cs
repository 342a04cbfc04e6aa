/*
 * Shows ActButton when IsVisible and IsEnabled are both true, DeactButton when visible but
 * disabled, and neither when hidden. Awake applies the flags once, and OnGUI reapplies them
 * whenever either flag changes, in the editor too. ActButtonClick raises onActButtonClick.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Common
{
    [ExecuteInEditMode]
    public class ButtonController : MonoBehaviour
    {
        public UnityEvent    onActButtonClick;
        public GameObject    ActButton;
        public GameObject    DeactButton;
        public bool          IsVisible = true;
        public bool          IsEnabled = true;

        /// <summary>
        /// Flag values last applied; OnGUI compares against them so the children are toggled only
        /// on change.
        /// </summary>
        private bool _oldIsVisible;
        private bool _oldIsEnabled;

        private void Awake()
        {
            _oldIsEnabled = IsEnabled;
            _oldIsVisible = IsVisible;
            SetValue();
        }

        public void SetActive(bool value)
        {
            // Toggles this whole object; IsVisible and IsEnabled keep their values.
            gameObject.SetActive(value);
        }

        private void SetValue()
        {
            if (ActButton != null)
            {
                ActButton.SetActive(IsVisible && IsEnabled);
            }
            if (DeactButton != null)
            {
                DeactButton.SetActive(IsVisible && !IsEnabled);
            }
        }

        void OnGUI()
        {
            if (_oldIsEnabled != IsEnabled ||
                _oldIsVisible != IsVisible)
            {
                _oldIsEnabled = IsEnabled;
                _oldIsVisible = IsVisible;
                SetValue();
            }
        }

        public void ActButtonClick()
        {
            if (onActButtonClick != null)
            {
                onActButtonClick.Invoke();
            }            
        }
    }
}
