/*
 * Places the start menu panel for its animated or instant entry and exit and handles the promotion
 * button. The constructor names the begin and end animations for the base class. FastBegin and
 * FastEnd set the panel straight to fixed positions with no animation. The promotion handler logs
 * an analytics event and then opens an external store page.
 */
using Assets.Scripts.Common;
using GoogleMobileAnalytics;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Assets.Scripts.Menu
{
    public class StartMenu : BaseBeginEndAnimation
    {
        public ButtonController GameButton;
        public ButtonController OnlineGameButton;
        public ButtonController TopButton;
        public ButtonController ProfileButton;
        public ButtonController SettingsButton;

        private RectTransform _rectTransform;

        public StartMenu()
        {
            BeginAnimationName = "StartMenuBeginAnimation";
            EndAnimationName = "StartMenuEndAnimation";
        }

        void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
        }

        public override void FastBegin()
        {
            // Sets the panel at its shown resting position at once, with no animation.
            _rectTransform.anchoredPosition = new Vector2(0, -49);
        }

        public override void FastEnd()
        {
            // Sets the panel at its hidden position at once, with no animation.
            _rectTransform.anchoredPosition = new Vector2(0, 768);
        }

        public void OnPromoIQTools()
        {
            GoogleAnalyticsControl.Instance.LogEvent("Statistics", "OnPromoIQTools");
            Application.OpenURL("market://details?id=com.dravelin.iqtools&referrer=utm_source%3DTM2");
        }
    }
}
