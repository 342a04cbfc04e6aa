/*
 * Info screen for the race held in Configuration.CurrentRaceData. It shows the cups earned, the
 * mode icon, a map background and three mission texts, and then drives the step to loading.
 * Progress comes from one Base64 string per season, with one byte per race read as RaceProgress
 * flags. Update notices when CurrentState is changed from outside and shows either the loading
 * view or the next button. In the Loading state it starts the game scene after the opening
 * animation.
 */
using System;
using System.Linq;
using Assets.Scripts.Common;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using Assets.Scripts.Menu.Races;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Menu
{
    public class RaceInfoMenu : BaseBeginEndAnimation
    {
        #region Enums

        /// <summary>
        /// None and Loading both show the loading view; only Next shows the next button.
        /// </summary>
        public enum State
        {
            None,
            Next,
            Loading
        }

        #endregion

        #region Fields

        public Image ModeIcon;
        public State CurrentState;
        /// <summary>
        /// Starts as None, so the first frame with a different state runs the update in Update.
        /// </summary>
        private State _oldState = State.None;
        public MenuController MenuController;
        public GameObject Loading;
        public GameObject ButtonNext;
        public Image[] Cups;
        public Text[] MissionDescription;
        public Image ScrollBackground;

        #endregion
        #region Unity Methods

        public RaceInfoMenu()
        {
            // Clip names for the opening and closing animations; Update uses the opening clip's
            // length to time loading.
            BeginAnimationName = "RaceInfoMenuBeginAnimation";
            EndAnimationName = "RaceInfoMenuEndAnimation";
        }

        #endregion
        #region Methods

        public void OnBack()
        {
            MenuController.GoBack();
        }

        private void Awake()
        {
            SetActiveItems();
        }

        public void SetActiveItems()
        {
            // With no race selected, the screen keeps its current contents.
            if (Configuration.CurrentRaceData == null)
            {
                return;
            }
            var progress = Configuration.GetRacesProgress(Configuration.CurrentSeasonId);
            var data = Convert.FromBase64String(progress);
            // The race id indexes the decoded bytes, so race 2 reads the third byte of the
            // season's progress.
            var raceProgress = (RaceProgress)data[Configuration.CurrentRaceData.RaceId];
            SetCups(raceProgress);
            SetMode();
            SetScrollBackground();
            var missions = MissionForRaces.Missions[Configuration.CurrentSeasonId][Configuration.CurrentRaceData.RaceId];
            // Exactly three missions are shown, so missions.Items and MissionDescription need at
            // least three entries.
            for(var i = 0; i < 3; i++)
            {
                missions.Items[i].CreateDescription();
                MissionDescription[i].text = missions.Items[i].Description;
            }
        }

        public void SetCups(RaceProgress raceProgress)
        {
            Sprite emptyCupSprite = SpriteCache.GetSprite("SpriteSheets/MenuMapInfo", "cup_0");
            Sprite fullCupSprite = SpriteCache.GetSprite("SpriteSheets/MenuMapInfo", "cup_1");
            // Stars 1 to 3 act as tiers checked from the first, and the first set flag decides the
            // first three cups; stars 4 and 5 each fill one more cup. Example: OpenStar2 with
            // OpenStar4 fills cups 0, 1 and 3.
            if (raceProgress.HasFlag(RaceProgress.OpenStar1))
            {
                Cups[0].sprite = fullCupSprite;
                Cups[1].sprite = emptyCupSprite;
                Cups[2].sprite = emptyCupSprite;
            }
            else if (raceProgress.HasFlag(RaceProgress.OpenStar2))
            {
                Cups[0].sprite = fullCupSprite;
                Cups[1].sprite = fullCupSprite;
                Cups[2].sprite = emptyCupSprite;
            }
            else if (raceProgress.HasFlag(RaceProgress.OpenStar3))
            {
                Cups[0].sprite = fullCupSprite;
                Cups[1].sprite = fullCupSprite;
                Cups[2].sprite = fullCupSprite;
            }
            else
            {
                Cups[0].sprite = emptyCupSprite;
                Cups[1].sprite = emptyCupSprite;
                Cups[2].sprite = emptyCupSprite;
            }

            Cups[3].sprite = raceProgress.HasFlag(RaceProgress.OpenStar4) ? fullCupSprite : emptyCupSprite;
            Cups[4].sprite = raceProgress.HasFlag(RaceProgress.OpenStar5) ? fullCupSprite : emptyCupSprite;
        }

        private void Update()
        {
            // The work runs only on the frame the state changes, and then _oldState records the
            // new state.
            if (CurrentState != _oldState)
            {
                if (Loading != null)
                {
                    Loading.SetActive(CurrentState == State.Loading || CurrentState == State.None);
                }
                if (ButtonNext != null)
                {
                    ButtonNext.SetActive(CurrentState == State.Next);
                }
                if (CurrentState == State.Loading)
                {
                    // Waits the opening clip's length plus 0.1 s before loading, so the animation
                    // can finish.
                    var timeDelay = _animation[BeginAnimationName].length + 0.1f;
                    Invoke("LoadingGame", timeDelay);
                }
                _oldState = CurrentState;
            }
        }

        private void LoadingGame()
        {
            StartCoroutine(LoadingController.NavigateToAsync(LoadingController.LoadingGameName));
        }

        public void OnNext()
        {
            var currentCarId = Configuration.CurrentCarId;
            var carsForRace = CarsForRace.GetCarForRace(Configuration.CurrentSeasonId,
                Configuration.CurrentRaceData.RaceId);
            // Loading begins only when all three car upgrade trainings are done and the selected
            // car is allowed in this race; otherwise the player goes to the cars menu.
            if (Configuration.IsCarUpdateSettingsTrainingSuccess &&
                Configuration.IsCarUpdateColorTrainingSuccess &&
                Configuration.IsCarUpdateGraffitiTrainingSuccess &&
                carsForRace.Contains(currentCarId))
            {
                MenuController.GoRaceInfoLoading();
            }
            else
            {
                MenuController.GoCarsMenuNext();
            }
        }

        private void SetMode()
        {
            // The sprite name ends with the mode's numeric value, as "BigMode_" followed by that
            // byte.
            ModeIcon.sprite = SpriteCache.GetSprite("SpriteSheets/MenuMapInfo", "BigMode_" + (byte)Configuration.CurrentRaceData.SelectedMode);
            ModeIcon.SetNativeSize();
        }

        private void SetScrollBackground()
        {
            ScrollBackground.sprite = SpriteCache.GetSprite("SpriteSheets/MenuMapInfo", "ScrollBackground_" + (byte)Configuration.CurrentRaceData.SelectedMap);
        }

        #endregion
    }
}
