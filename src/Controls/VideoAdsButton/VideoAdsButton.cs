using Assets.Scripts.Common;
using UnityEngine;
using UnityEngine.UI;

#if UNITY_ADS
using UnityEngine.Advertisements;
#endif

namespace Assets.Scripts.Controls.VideoAdsButton
{
    [AddComponentMenu("UI/Extensions/VideoAdsButton")]
    [RequireComponent(typeof(Button))]
    public class VideoAdsButton : BaseVideoAdsButton
    {
        Button m_Button;

        void Awake()
        {
            m_Button = GetComponent<Button>();
            m_Button.onClick.AddListener(ShowAdPlacement);
            m_Button.interactable = false;
        }

        protected override void SetInteractable(bool value)
        {
            m_Button.interactable = value;
        }
    }
}
