/*
 * Dims the texts under a button while it is not interactable, replacing each text's alpha with
 * InteractableAlpha. When the button becomes interactable again, it restores the colors captured
 * in Awake.
 */
using Assets.Scripts.GlobalSettings;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controls
{
    /// <summary>
    /// Меняет цвет текста у кнопки при Interactable = false
    /// </summary>
    [RequireComponent(typeof(Button))]
    [AddComponentMenu("UI/Extensions/Interactable Text For Button")]
    public class InteractableTextForButton : MonoBehaviour
    {
        public float InteractableAlpha = Style.InertAlpha;

        Button _button;

        /// <summary>
        /// Original colors in the same order as _texts, so they can be restored after dimming.
        /// </summary>
        Color[] _textColors;

        Text[] _texts;

        /// <summary>
        /// Last applied state; null forces the first OnGUI pass to apply the colors.
        /// </summary>
        private bool? _oldInteractable;

        void Awake()
        {
            _button = GetComponent<Button>();
            _texts = transform.GetComponentsInChildren<Text>();
            _textColors = new Color[_texts.Length];
            for (int i = 0; i < _texts.Length; i++)
            {
                _textColors[i] = _texts[i].color;
            }
        }

        private void OnGUI()
        {
            // OnGUI can run several times per frame, so colors are rewritten only when the
            // interactable state changes.
            if (_oldInteractable != _button.interactable || _oldInteractable == null)
            {
                for (int i = 0; i < _texts.Length; i++)
                {
                    var color = _textColors[i];
                    _texts[i].color = _button.interactable
                        ? color
                        : new Color(color.r, color.g, color.b, InteractableAlpha);
                }
                _oldInteractable = _button.interactable;
            }
        }
    }
}
