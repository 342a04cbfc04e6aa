/*
 * Drives the main menu as a state machine over four panels: start, races, cars and race info. The
 * public Go methods only write CurrentState. Update notices when it differs from _oldState and
 * calls ChangeState, which marks the controller Busy, activates the panels at both ends, runs the
 * submenu calls for that pair and pushes the new state onto the navigation stack. The state leaves
 * Busy only in OnChangeMenuCompleted, which is called either directly or through a submenu's
 * Completed event. Back requests from the toolbar or the Escape key go to the active submenu or
 * pop the stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Cars.CarCharacteristics;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using Assets.Scripts.Menu.MessageBox;
using GoogleMobileAnalytics;
using UnityEngine;
using SmartLocalization;

namespace Assets.Scripts.Menu
{
    public class MenuController : MonoBehaviour
    {
        /// <summary>
        /// Static, so the last settled state outlives this instance; Awake reads it to choose the
        /// state a new controller starts in, and ChangeState and OnChangeMenuCompleted keep it
        /// equal to CurrentState.
        /// </summary>
        private static MenuStatus _staticCurrentState = MenuStatus.StartMenu;

        /// <summary>
        /// Стек истории переходов пользователя по меню игры.
        /// </summary>
        private readonly Stack<MenuStatus> _navigationStack = new Stack<MenuStatus>();

        /// <summary>
        /// The state the running transition started from, and the settled state once it completes;
        /// Update compares CurrentState against it to detect a requested change.
        /// </summary>
        private MenuStatus _oldState;
        /// <summary>
        /// The target of the transition in progress; OnChangeMenuCompleted copies it into every
        /// other state field.
        /// </summary>
        private MenuStatus _nextState;

        /// <summary>
        /// Shared by the Go methods and Update; while a transition runs it holds Busy, which makes
        /// the Go methods and OnBack ignore input.
        /// </summary>
        public MenuStatus CurrentState;

        /// <summary>
        /// Panel and toolbar references, expected to be assigned in the Inspector; the methods here
        /// use them without null checks.
        /// </summary>
        public ToolbarMenu Toolbar;
        public RacesMenu RacesMenu;
        public CarsMenu CarsMenu;
        public StartMenu StartMenu;
        public RaceInfoMenu RaceInfoMenu;

        #region ChangeState
        /// <summary>
        /// Runs one transition from oldState to newState. Entering Busy and calling
        /// SetActiveGameObjects first keeps both panels active while the submenu calls below move
        /// between them. Each target accepts only certain sources; any other pair is logged to
        /// analytics and throws NotImplementedException before the push at the end, so the
        /// navigation stack is left unchanged.
        /// </summary>
        private void ChangeState(MenuStatus oldState, MenuStatus newState)
        {
            Debug.Log(">>>ChangeState " + oldState + " >>> " + newState);
            _nextState = newState;
            _oldState = oldState;
            CurrentState = _staticCurrentState = MenuStatus.Busy;
            SetActiveGameObjects();

            switch (newState)
            {
                // Entering the car list from start or races puts the cars menu into selecting and
                // disables the toolbar car button, which is enabled again when leaving for
                // StartMenu or RacesMenu.
                case MenuStatus.CarsMenu:
                    GoogleAnalyticsControl.Instance.LogScreen("CarsMenu");
                    switch (oldState)
                    {
                        case MenuStatus.StartMenu:
                            CarsMenu.CurrentState = CarsMenuState.SelectingCar;
                            StartMenu.EndCompleted();
                            Toolbar.CarMenuButton.IsEnabled = false;
                            break;
                        case MenuStatus.RacesMenu:
                            RacesMenu.End();
                            StartMenu.DeferredEndCompleted();
                            CarsMenu.CurrentState = CarsMenuState.SelectingCar;
                            Toolbar.CarMenuButton.IsEnabled = false;
                            break;
                        default:
                            GoogleAnalyticsControl.Instance.LogEvent("Statistics", "NotImplementedException", "ChangeState unknown " + oldState + " >>> " + newState);
                            throw new NotImplementedException("ChangeState unknown oldState: " + oldState);
                    }
                    break;
                // From None there is no panel to move out, so the transition is completed here at
                // once instead of waiting for a Completed event.
                case MenuStatus.StartMenu:
                    GoogleAnalyticsControl.Instance.LogScreen("StartMenu");
                    switch (oldState)
                    {
                        case MenuStatus.CarsMenu:
                            CarsMenu.CurrentState =  CarsMenuState.None;
                            Toolbar.CarMenuButton.IsEnabled = true;
                            StartMenu.BeginCompleted();
                            break;
                        case MenuStatus.RacesMenu:
                            RacesMenu.EndCompleted();
                            break;
                        case MenuStatus.None:
                            OnChangeMenuCompleted();
                            break;
                        default:
                            GoogleAnalyticsControl.Instance.LogEvent("Statistics", "NotImplementedException", "ChangeState unknown " + oldState + " >>> " + newState);
                            throw new NotImplementedException("ChangeState unknown oldState: " + oldState);
                    }
                    break;
                // RacesMenu has four accepted sources, each with its own begin variant; from None
                // it uses FastBeginCompleted.
                case MenuStatus.RacesMenu:
                    GoogleAnalyticsControl.Instance.LogScreen("RacesMenu");
                    switch (oldState)
                    {
                        case MenuStatus.StartMenu:
                            RacesMenu.BeginCompleted();
                            break;
                        // Leaving race info for the list re-enables the car button that entering
                        // RaceInfoNext disabled.
                        case MenuStatus.RaceInfoNext:
                            Toolbar.CarMenuButton.IsEnabled = true;
                            RaceInfoMenu.End();
                            RacesMenu.BeginCompleted();
                            break;
                        case MenuStatus.CarsMenu:
                            StartMenu.Begin();
                            CarsMenu.CurrentState = CarsMenuState.None;
                            Toolbar.CarMenuButton.IsEnabled = true;
                            RacesMenu.DeferredBeginCompleted();
                            break;
                        case MenuStatus.None:
                            RacesMenu.FastBeginCompleted();
                            break;
                        default:
                            GoogleAnalyticsControl.Instance.LogEvent("Statistics", "NotImplementedException", "ChangeState unknown " + oldState + " >>> " + newState);
                            throw new NotImplementedException("ChangeState unknown oldState: " + oldState);
                    }
                    break;
                // The car button is disabled and the race info items are refreshed before either
                // source branch runs; from CarsMenuNext, IsNext is also cleared, having been set
                // when CarsMenuNext was entered.
                case MenuStatus.RaceInfoNext:
                    GoogleAnalyticsControl.Instance.LogScreen("RaceInfoNext");
                    Toolbar.CarMenuButton.IsEnabled = false;
                    RaceInfoMenu.SetActiveItems();
                    if (oldState == MenuStatus.RacesMenu)
                    {
                        RacesMenu.End();
                        RaceInfoMenu.CurrentState = RaceInfoMenu.State.Next;
                        RaceInfoMenu.BeginCompleted();
                    }
                    else if (oldState == MenuStatus.CarsMenuNext)
                    {
                        CarsMenu.CurrentState = CarsMenuState.None;
                        StartMenu.DeferredFastBegin();
                        CarsMenu.IsNext = false;
                        RaceInfoMenu.CurrentState = RaceInfoMenu.State.Next;
                        RaceInfoMenu.BeginCompleted();
                    }
                    else
                    {
                        GoogleAnalyticsControl.Instance.LogEvent("Statistics", "NotImplementedException", "ChangeState unknown " + oldState + " >>> " + newState);
                        throw new NotImplementedException("ChangeState unknown oldState: " + oldState);
                    }
                    break;
                // CarsMenuNext is car selection reached from race info; IsNext = true tells the
                // cars menu it is in that flow, and it is cleared again when moving on to
                // RaceInfoNext or RaceInfoLoading.
                case MenuStatus.CarsMenuNext:
                    GoogleAnalyticsControl.Instance.LogScreen("CarsMenuNext");
                    if (oldState == MenuStatus.RaceInfoNext)
                    {
                        Toolbar.CarMenuButton.IsEnabled = false;
                        RaceInfoMenu.EndCompleted();
                        CarsMenu.IsNext = true;
                        CarsMenu.CurrentState = CarsMenuState.SelectingCar;
                        StartMenu.FastEnd();
                    }
                    else
                    {
                        GoogleAnalyticsControl.Instance.LogEvent("Statistics", "NotImplementedException", "ChangeState unknown " + oldState + " >>> " + newState);
                        throw new NotImplementedException("ChangeState unknown oldState: " + oldState);
                    }
                    break;
                // Loading disables both toolbar buttons, and OnBack also ignores RaceInfoLoading,
                // so no back navigation is possible once GoRaceInfoLoading has spent the fuel.
                // From RaceInfoNext the race info panel is already shown, so only its state
                // changes and the transition completes at once.
                case MenuStatus.RaceInfoLoading:
                    GoogleAnalyticsControl.Instance.LogScreen("RaceInfoLoading");
                    if (oldState == MenuStatus.CarsMenuNext)
                    {
                        Toolbar.CarMenuButton.IsEnabled = false;
                        Toolbar.BackButton.IsEnabled = false;
                        CarsMenu.IsNext = false;
                        CarsMenu.CurrentState = CarsMenuState.None;
                        StartMenu.DeferredFastBegin();
                        RaceInfoMenu.CurrentState = RaceInfoMenu.State.Loading;
                        RaceInfoMenu.BeginCompleted();
                    }
                    else if (oldState == MenuStatus.RaceInfoNext)
                    {
                        Toolbar.CarMenuButton.IsEnabled = false;
                        Toolbar.BackButton.IsEnabled = false;
                        RaceInfoMenu.CurrentState = RaceInfoMenu.State.Loading;
                        OnChangeMenuCompleted();
                    }
                    else
                    {
                        GoogleAnalyticsControl.Instance.LogEvent("Statistics", "NotImplementedException", "ChangeState unknown " + oldState + " >>> " + newState);
                        throw new NotImplementedException("ChangeState unknown oldState: " + oldState);
                    }
                    break;
                default:
                    GoogleAnalyticsControl.Instance.LogEvent("Statistics", "NotImplementedException", "ChangeState unknown " + oldState + " >>> " + newState);
                    throw new NotImplementedException("ChangeState unknown newState: " + newState);
            }

            // Pushed only after a handled pair, so the top of the stack is the entry GoBack pops
            // as the current state.
            _navigationStack.Push(newState);
        }

        #endregion

        #region Unity

        /// <summary>
        /// The races panel is moved to a fixed anchored position first. If the previous instance
        /// had reached RaceInfoLoading, the race data is cleared and this instance resumes at
        /// RacesMenu, with StartMenu pushed beneath it so that going back from the races list leads
        /// to the start menu. CurrentState then takes the stored state, and Update starts the
        /// transition into it if that differs from _oldState.
        /// </summary>
        void Awake()
        {
            RacesMenu.GetComponent<RectTransform>().anchoredPosition = new Vector2(1280f, -49f);

            if (_staticCurrentState == MenuStatus.RaceInfoLoading)
            {
                Configuration.CurrentRaceData = null;
                _staticCurrentState = MenuStatus.RacesMenu;
                _navigationStack.Push(MenuStatus.StartMenu);
            }
            CurrentState = _staticCurrentState;
        }

        /// <summary>
        /// All three submenu Completed events lead to OnChangeMenuCompleted, which does not check
        /// which submenu raised the event; SetActiveGameObjects then shows the panels for the state
        /// chosen in Awake.
        /// </summary>
        void Start()
        {
            //events
            Toolbar.Back += OnBack;
            RacesMenu.Completed += OnChangeMenuCompleted;
            StartMenu.Completed += OnChangeMenuCompleted;
            RaceInfoMenu.Completed += OnChangeMenuCompleted;
            SetActiveGameObjects();
        }

        /// <summary>
        /// Removes the same handlers so that the toolbar and submenu events no longer call into
        /// this destroyed controller.
        /// </summary>
        private void OnDestroy()
        {
            //events
            Toolbar.Back -= OnBack;
            RacesMenu.Completed -= OnChangeMenuCompleted;
            StartMenu.Completed -= OnChangeMenuCompleted;
            RaceInfoMenu.Completed -= OnChangeMenuCompleted;
        }

        /// <summary>
        /// Ends a transition: the static, old, current and next fields all become the target, so
        /// Update sees no pending change and the Go methods accept input again.
        /// </summary>
        private void OnChangeMenuCompleted()
        {
            _staticCurrentState = _oldState = CurrentState = _nextState;
            SetActiveGameObjects();
        }

        /// <summary>
        /// In a settled state, RacesMenu keeps StartMenu active alongside it, the car states show
        /// only CarsMenu and the race info states show only RaceInfoMenu. While Busy, the pair in
        /// _oldState and _nextState decides which panels stay active during the move; for example,
        /// StartMenu to CarsMenu keeps both of those on. A pair with no branch, such as
        /// RaceInfoNext to RaceInfoLoading, and an unlisted state such as None leave every panel as
        /// it was.
        /// </summary>
        private void SetActiveGameObjects()
        {
            Debug.Log(">>>SetActiveGameObjects CurrentState: " + CurrentState  + " _nextState: " + _nextState + " _oldState: " + _oldState);
            switch (CurrentState)
            {
                case MenuStatus.StartMenu:
                    StartMenu.gameObject.SetActive(true);
                    RacesMenu.gameObject.SetActive(false);
                    CarsMenu.gameObject.SetActive(false);
                    RaceInfoMenu.gameObject.SetActive(false);
                    break;
                case MenuStatus.RacesMenu:
                    StartMenu.gameObject.SetActive(true);
                    RacesMenu.gameObject.SetActive(true);
                    CarsMenu.gameObject.SetActive(false);
                    RaceInfoMenu.gameObject.SetActive(false);
                    break;
                case MenuStatus.CarsMenu:
                case MenuStatus.CarsMenuNext:
                    StartMenu.gameObject.SetActive(false);
                    RacesMenu.gameObject.SetActive(false);
                    CarsMenu.gameObject.SetActive(true);
                    RaceInfoMenu.gameObject.SetActive(false);
                    break;
                case MenuStatus.RaceInfoNext:
                case MenuStatus.RaceInfoLoading:
                    StartMenu.gameObject.SetActive(false);
                    RacesMenu.gameObject.SetActive(false);
                    CarsMenu.gameObject.SetActive(false);
                    RaceInfoMenu.gameObject.SetActive(true);
                    break;
                case MenuStatus.Busy:
                    // StartMenu <-> CarsMenu
                    if ((_nextState == MenuStatus.CarsMenu && _oldState == MenuStatus.StartMenu) ||
                        (_nextState == MenuStatus.StartMenu && _oldState == MenuStatus.CarsMenu))
                    {
                        StartMenu.gameObject.SetActive(true);
                        RacesMenu.gameObject.SetActive(false);
                        CarsMenu.gameObject.SetActive(true);
                        RaceInfoMenu.gameObject.SetActive(false);
                    }
                    // StartMenu <-> RacesMenu
                    else if ((_nextState == MenuStatus.RacesMenu && _oldState == MenuStatus.StartMenu) ||
                             (_nextState == MenuStatus.StartMenu && _oldState == MenuStatus.RacesMenu))
                    {
                        StartMenu.gameObject.SetActive(true);
                        RacesMenu.gameObject.SetActive(true);
                        CarsMenu.gameObject.SetActive(false);
                        RaceInfoMenu.gameObject.SetActive(false);
                    }
                        // RacesMenu <-> CarsMenu
                    else if ((_nextState == MenuStatus.RacesMenu && _oldState == MenuStatus.CarsMenu) ||
                             (_nextState == MenuStatus.CarsMenu && _oldState == MenuStatus.RacesMenu))
                    {
                        StartMenu.gameObject.SetActive(true);
                        RacesMenu.gameObject.SetActive(true);
                        CarsMenu.gameObject.SetActive(true);
                        RaceInfoMenu.gameObject.SetActive(false);
                    }
                        // RacesMenu <-> RaceInfo
                    else if ((_nextState == MenuStatus.RacesMenu && _oldState == MenuStatus.RaceInfoNext) ||
                             (_nextState == MenuStatus.RaceInfoNext && _oldState == MenuStatus.RacesMenu))
                    {
                        StartMenu.gameObject.SetActive(true);
                        RacesMenu.gameObject.SetActive(true);
                        CarsMenu.gameObject.SetActive(false);
                        RaceInfoMenu.gameObject.SetActive(true);
                    }
                        // CarsMenu <-> RaceInfo
                    else if ((_nextState == MenuStatus.RaceInfoNext && _oldState == MenuStatus.CarsMenu) ||
                             (_nextState == MenuStatus.CarsMenu && _oldState == MenuStatus.RaceInfoNext) ||
                             (_nextState == MenuStatus.CarsMenuNext && _oldState == MenuStatus.RaceInfoNext) ||
                             (_nextState == MenuStatus.RaceInfoNext && _oldState == MenuStatus.CarsMenuNext) ||
                             (_nextState == MenuStatus.RaceInfoLoading && _oldState == MenuStatus.CarsMenuNext) ||
                             (_nextState == MenuStatus.CarsMenuNext && _oldState == MenuStatus.RaceInfoLoading))
                    {
                        StartMenu.gameObject.SetActive(true);
                        RacesMenu.gameObject.SetActive(false);
                        CarsMenu.gameObject.SetActive(true);
                        RaceInfoMenu.gameObject.SetActive(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies changes requested by the Go methods: any non-Busy CurrentState that differs from
        /// _oldState starts a transition from _oldState. Escape, which Unity also reports for the
        /// Android back button, is handled like the toolbar back button.
        /// </summary>
        void Update()
        {
            if (CurrentState != MenuStatus.Busy && CurrentState != _oldState)
            {
                ChangeState(_oldState, CurrentState);
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBack(null, EventArgs.Empty);
            }
        }

        #endregion

        #region OnBack

        /// <summary>
        /// Ignored while a message box is shown. The car, races and race info states hand the back
        /// request to their submenu; only StartMenu pops the navigation stack here. None, Busy and
        /// RaceInfoLoading are logged and ignored, and any other value throws.
        /// </summary>
        private void OnBack(object sender, EventArgs e)
        {
            if (MessageBoxMenu.Instance.IsShowed)
            {
                GoogleAnalyticsControl.Instance.LogEvent("Statistics", "IgnoreClick", "OnBack_IsShowed");
                return;
            }
            switch (CurrentState)
            {
                case MenuStatus.CarsMenu:
                case MenuStatus.CarsMenuNext:
                    CarsMenu.OnBack();
                    break;
                case MenuStatus.RacesMenu:
                    RacesMenu.OnBack();
                    break;
                case MenuStatus.RaceInfoNext:
                    RaceInfoMenu.OnBack();
                    break;
                case MenuStatus.StartMenu:
                    GoBack();
                    break;
                case MenuStatus.None:
                case MenuStatus.Busy:
                case MenuStatus.RaceInfoLoading:
                    GoogleAnalyticsControl.Instance.LogEvent("Statistics", "IgnoreClick", "OnBack_" + CurrentState);
                    break;
                default:
                    GoogleAnalyticsControl.Instance.LogEvent("Statistics", "NotImplementedException", "OnBack unknown CurrentState: " + CurrentState);
                    throw new NotImplementedException("OnBack unknown CurrentState: " + CurrentState);
            }
        }

        #endregion

        #region Go
        /// <summary>
        /// Возвращает состояние игры на шаг назад.
        /// </summary>
        public void GoBack()
        {
            // Removes the current state from the top; the entry below is popped as well because
            // ChangeState pushes it again. For example, a stack of StartMenu under RacesMenu has
            // both popped, then ChangeState(RacesMenu, StartMenu) leaves just StartMenu.
            _navigationStack.Pop();
            if (_navigationStack.Any())
            {
                // ChangeState is called directly, so the transition starts in this call rather
                // than on the next Update; it switches CurrentState to Busy at once, so Update
                // does not start it a second time.
                CurrentState = _navigationStack.Pop();
                ChangeState(_oldState, CurrentState);
            }
            else
            {
                // With nothing left the user is at the root: the exit confirmation opens and
                // StartMenu is pushed back so the stack again holds the current state.
                MessageBoxMenu.Instance.ShowConfirmExitMenu();
                _navigationStack.Push(MenuStatus.StartMenu);
            }
        }

        /// <summary>
        /// Each Go method does nothing while Busy; otherwise it only records the request, which
        /// Update turns into a transition, or ignores if it equals _oldState. A request the current
        /// state does not accept makes ChangeState throw.
        /// </summary>
        public void GoCarsMenu()
        {
            if (CurrentState == MenuStatus.Busy)
            {
                return;
            }
            CurrentState = MenuStatus.CarsMenu;
        }

        public void GoRacesMenu()
        {
            if (CurrentState == MenuStatus.Busy)
            {
                return;
            }
            CurrentState = MenuStatus.RacesMenu;
        }

        public void GoRaceInfoNext()
        {
            if (CurrentState == MenuStatus.Busy)
            {
                return;
            }
            CurrentState = MenuStatus.RaceInfoNext;
        }

        public void GoCarsMenuNext()
        {
            if (CurrentState == MenuStatus.Busy)
            {
                return;
            }
            CurrentState = MenuStatus.CarsMenuNext;
        }

        public void GoRaceInfoLoading()
        {
            if (CurrentState == MenuStatus.Busy)
            {
                return;
            }

            // The fuel cost of the race is computed from the selected car's characteristics, its
            // upgrade count and the upgrade level.
            var carId = CarsMenu.ChangeCarController.CurrentCarId;
            var characteristic = GlobalCarCharacteristics.GetCharacteristic(carId);
            // The fuel upgrade level is handed to the fuel consumption calculation.
            int level = CarSpecificationHelper.Get(carId, CarSpecificationHelper.FuelConsumptionKey);
            int countImprovements = characteristic.CountImprovements.PetrolConsumption;
            float value = characteristic.FuelConsumption.GetNormalValue(level, countImprovements);

            // The race is refused when the cost would leave the tank at zero or below; the buy
            // gasoline box opens and the state stays unchanged.
            if (Configuration.PetrolValue - value <= 0)
            {
                MessageBoxMenu.Instance.ShowBuyGasolineMenu();
                return;
            }

            // The check uses the full float cost, but the deduction truncates it: with PetrolValue
            // 10 and a cost of 3.7 the check sees 6.3, and PetrolValue becomes 7.
            Configuration.PetrolValue -= (int) value;
            CurrentState = MenuStatus.RaceInfoLoading;
        }
        #endregion

        /// <summary>
        /// Writes the configuration out when the application is paused.
        /// </summary>
        private void OnApplicationPause(bool pauseState)
        {
            if (pauseState)
            {
                Configuration.Save();
            }
        }

        /// <summary>
        /// Writes the configuration out when the application loses focus.
        /// </summary>
        private void OnApplicationFocus(bool focusStatus)
        {
            if (!focusStatus)
            {
                Configuration.Save();
            }
        }
    }
}
