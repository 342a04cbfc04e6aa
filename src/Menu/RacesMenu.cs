/*
 * Animates the races menu in and out and controls which season pages are active during those
 * moves. While Begin or End runs, every season except the visible screen and the saved current
 * season is turned off; when the animation completes, all are turned back on after 0.2 seconds.
 * FastBegin and FastEnd skip the animation and move the panel straight to its on-screen or
 * off-screen horizontal position, keeping its current height.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Controls;
using UnityEngine;

namespace Assets.Scripts.Menu
{
    public class RacesMenu : BaseBeginEndAnimation
    {
        public MenuController MenuController;
        public GameObject[] Seasons;
        private RectTransform _rectTransform;
        private HorizontalScrollSnap _horizontalScrollSnap;

        public RacesMenu()
        {
            // These animation names are set in the constructor, before any Unity callback, so the
            // base class has them from the start.
            BeginAnimationName = "RacesMenuBeginAnimation";
            EndAnimationName = "RacesMenuEndAnimation";
        }

        void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _horizontalScrollSnap = GetComponent<HorizontalScrollSnap>();
        }

        protected override void OnCompleted()
        {
            base.OnCompleted();
            // Runs ActiveSeasons 0.2 seconds after the animation ends rather than at once.
            Invoke("ActiveSeasons", 0.2f);
        }

        void SetActiveSeasons(bool value)
        {
            if (Seasons != null && Seasons.Length > 0)
                for (int i = 0; i < Seasons.Length; i++)
                {
                    // Activating affects all seasons, but deactivating leaves the shown screen and
                    // the saved season on; with three seasons and screen 1 shown, only seasons 0
                    // and 2 are turned off.
                    if (value || (i != _horizontalScrollSnap.CurrentScreen && i != Configuration.CurrentSeasonId))
                        Seasons[i].SetActive(value);
                }
        }

        void ActiveSeasons()
        {
            SetActiveSeasons(true);
        }

        void DeactiveSeasons()
        {
            SetActiveSeasons(false);
        }

        public override void Begin()
        {
            base.Begin();
            DeactiveSeasons();
        }

        public override void End()
        {
            base.End();
            DeactiveSeasons();
        }

        public override void FastBegin()
        {
            var top = _rectTransform.anchoredPosition.y;
            _rectTransform.anchoredPosition = new Vector2(0, top);
        }

        public override void FastEnd()
        {
            var top = _rectTransform.anchoredPosition.y;
            // Places the panel at x = 1280 with no animation, keeping its current y.
            _rectTransform.anchoredPosition = new Vector2(1280, top);
        }

        public void OnBack()
        {
            MenuController.GoBack();
        }
    }
}
