/*
 * Links the horizontal scroll of season pages to the saved configuration and to menu navigation.
 * On Start it opens the saved season, then keeps CurrentSeasonId in step as the user scrolls or
 * swipes. Cup changes and finished purchases both cause every season page to rebuild its content.
 * A race tap is accepted only when the scroll is at rest, the visible season is open and the menu
 * is in the races state. The scroll's current screen index is used directly as the season id
 * throughout.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Controls;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Assets.Scripts.Menu.Races
{
    /// <summary>
    /// Представляет состояние меню Races и является связкой между отображением в виде сезонов и объектом Season.
    /// </summary>
    public class SeasonsViewController : MonoBehaviour
    {
        public SeasonViewController[] Seasons;
        public MenuController MenuController;


        void Start()
        {
            var scrollSnap = GetComponent<HorizontalScrollSnap>();
            // The listener is added before NavigateTo, so the jump to the saved season also goes
            // through OnChangeSeason.
            scrollSnap.onScrollSnap.AddListener(OnChangeSeason);
            scrollSnap.NavigateTo(Configuration.CurrentSeasonId, true);
            // Removed again in OnDestroy, so a destroyed menu no longer receives cup updates.
            Configuration.ChangeOpenCups += OnChangeOpenCups;
        }

        void OnDestroy()
        {
            Configuration.ChangeOpenCups -= OnChangeOpenCups;
        }

        #region Change

        void OnChangeOpenCups(int newValue)
        {
            foreach (var season in Seasons)
            {
                // Each season recomputes its lock and cup label, since a new cup total can open
                // seasons.
                season.UpdateContent();
            }
        }

        #endregion

        #region Swipe

        public void OnNavigateRace(Game.RaceData race)
        {
            var scrollSnap = GetComponent<HorizontalScrollSnap>();
            // Taps during a scroll or snap are ignored, so a race is not opened from a page that
            // is still moving.
            if (scrollSnap.CurrentState != ScrollState.None) return;
            if (!RaceSettings.IsOpenSeason(scrollSnap.CurrentScreen)) return;
            if (MenuController.CurrentState != MenuStatus.RacesMenu) return;
            Debug.Log(">>>OnNavigateRace raceId=" + race.RaceId + " seasonId=" + scrollSnap.CurrentScreen);

            // Both the season and the race are saved before GoRaceInfoNext, so the next screen can
            // read them from Configuration.
            Configuration.CurrentSeasonId = scrollSnap.CurrentScreen;
            Configuration.CurrentRaceData = race;
            MenuController.GoRaceInfoNext();
        }

        public void OnChangeSeason(int seasonId)
        {
            // Scrolling onto a locked season does not overwrite the saved season, so the last open
            // one is kept.
            if (!RaceSettings.IsOpenSeason(seasonId)) return;
            if (MenuController.CurrentState != MenuStatus.RacesMenu) return;
            Debug.Log(">>>OnChangeSeason seasonId=" + seasonId);
            Configuration.CurrentSeasonId = seasonId;
        }

        public void OnSwipe(Swipe swipeDirection)
        {
            if (MenuController.CurrentState != MenuStatus.RacesMenu) return;
            switch (swipeDirection)
            {
                // A left swipe moves to the next season and a right swipe to the previous one, as
                // when paging content.
                case Swipe.Left:
                    GetComponent<HorizontalScrollSnap>().NextScreenCommand();
                    break;
                case Swipe.Right:
                    GetComponent<HorizontalScrollSnap>().PrevScreenCommand();
                    break;
            }
        }
        #endregion


        #region Purchases

        public void OnPurchaseCompleted(Product product)
        {
            foreach (var season in Seasons)
            {
                // A purchase can change unlock state, so every season page rebuilds its content.
                season.UpdateContent();
            }
        }


        #endregion
    }
}
