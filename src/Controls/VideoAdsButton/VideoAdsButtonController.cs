/*
 * Connects BaseVideoAdsButton to a ButtonController: its act-button click shows the ad, and its
 * IsEnabled follows ad readiness.
 */
using Assets.Scripts.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controls.VideoAdsButton
{
    [AddComponentMenu("UI/Extensions/VideoAdsButtonController")]
    [RequireComponent(typeof(ButtonController))]
    public class VideoAdsButtonController : BaseVideoAdsButton
    {
        ButtonController m_Button;

        void Awake()
        {
            m_Button = GetComponent<ButtonController>();
            m_Button.onActButtonClick.AddListener(ShowAdPlacement);
            // The button starts disabled until the base Update finds the placement ready.
            m_Button.IsEnabled = false;
        }

        protected override void SetInteractable(bool value)
        {
            m_Button.IsEnabled = value;
        }
    }
}
