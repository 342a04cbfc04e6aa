/*
 * Runs a three-slot car carousel for the car menu. PreviousCar, SelectCar and NextCar each hold at
 * most one instance of a design model from the prefab list loaded in Awake. ReloadCars fills all
 * three around the configured car. Next and Previous move _currentCarIndex and play an animation;
 * when it ends, the instances shift one slot and a new neighbour is loaded. FilterCars limits
 * which car ids can be reached. The enabled state of NextButton and PreviousButton both blocks
 * input during an animation and marks whether a neighbour exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Assets.Scripts.Cars;
using Assets.Scripts.Common;

namespace Assets.Scripts.Menu.CarMenu
{
    public class ChangeCarController : MonoBehaviour
    {
        private Animation _animation;

        /// <summary>
        /// Index into _cars, not a car id; the two differ when some prefabs are missing.
        /// </summary>
        private int _currentCarIndex;

        private GameObject _currentCar;

        /// <summary>
        /// Prefabs in ascending folder number, so indices follow car order.
        /// </summary>
        private readonly List<GameObject> _cars = new List<GameObject>();

        public string NextCarAnimationName;

        public string PreviousCarAnimationName;

        public GameObject NextCar;

        public GameObject PreviousCar;

        public GameObject SelectCar;

        public ButtonController NextButton;

        public ButtonController PreviousButton;

        public List<GameObject> Cars
        {
            get { return _cars; }
        }

        public Vector2 NextCarDefaultPosition { get; private set; }
        public Vector2 PreviousCarDefaultPosition { get; private set; }
        public Vector2 SelectCarDefaultPosition { get; private set; }

        /// <summary>
        /// Taken from the instance in the selected slot, so it fails until ReloadCars has run.
        /// </summary>
        public EditorDesignCar CurrentEditorDesignCar
        {
            get
            {
                return _currentCar.GetComponent<EditorDesignCar>();
            }
        }

        public int CurrentCarId
        {
            get
            {
                return CurrentEditorDesignCar.CarId;
            }
        }

        public EventHandler ChangeCarStart;

        public EventHandler ChangeCarEnd;

        /// <summary>
        /// Default animation names; serialized Inspector values can replace them.
        /// </summary>
        public ChangeCarController()
        {
            NextCarAnimationName = "NextCarAnimation";
            PreviousCarAnimationName = "PreviousCarAnimation";
        }

        void Awake()
        {
            _animation = GetComponent<Animation>();

            // Slot start positions, restored by SetCurrentCar after the animations have moved the
            // slots.
            NextCarDefaultPosition = NextCar.GetComponent<RectTransform>().anchoredPosition;
            PreviousCarDefaultPosition = PreviousCar.GetComponent<RectTransform>().anchoredPosition;
            SelectCarDefaultPosition = SelectCar.GetComponent<RectTransform>().anchoredPosition;

            // Folders Car_0 to Car_20 are tried, and missing ones are skipped.
            for (int i = 0; i <= 20; i++)
            {
                var carModelGo = Resources.Load<GameObject>("Data/Cars/Car_" + i + "/Car_DesignModel");
                if (carModelGo == null)
                    continue;
                _cars.Add(carModelGo);
            }

            ReloadCars();
        }

        /// <summary>
        /// Read by ReloadCars, Next, Previous and the neighbour loaders; null allows every car. A
        /// change takes effect only after ReloadCars.
        /// </summary>
        public int[] FilterCars { get; set; }

        public void ReloadCars()
        {
            if (PreviousCar.transform.childCount > 0)
            {
                Destroy(PreviousCar.transform.GetChild(0).gameObject);
            }
            if (NextCar.transform.childCount > 0)
            {
                Destroy(NextCar.transform.GetChild(0).gameObject);
            }
            if (SelectCar.transform.childCount > 0)
            {
                Destroy(SelectCar.transform.GetChild(0).gameObject);
            }

            // With a filter that lacks the configured car, the first filtered id is used, and an
            // empty filter gives 0 through FirstOrDefault.
            var carId = FilterCars == null || FilterCars.Contains(Configuration.CurrentCarId)
                                ? Configuration.CurrentCarId
                                : FilterCars.FirstOrDefault();
            // If no prefab has that id, _currentCarIndex keeps its earlier value.
            for (var index = 0; index < _cars.Count; index++)
            {
                var carDesign = _cars[index].GetComponent<BaseDesignCar>();
                if (carDesign.CarId == carId)
                {
                    _currentCarIndex = index;
                    break;
                }
            }

            // The current car is set before the neighbours load, since both loaders search outward
            // from _currentCarIndex.
            var currentCar = Instantiate(_cars[_currentCarIndex]);
            currentCar.GetComponent<BaseDesignCar>().Init();
            SetCurrentCar(currentCar);

            LoadNextCar();
            LoadPreviousCar();
        }

        private IEnumerator WaitForAnimation(AnimationState animationState, Action completed)
        {
            // Polls once per frame until the clip reaches its length, waits one more frame, then
            // runs the callback; a null state skips the wait.
            while (animationState != null && animationState.time < animationState.length)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return null;

            if (completed != null)
            {
                completed();
            }
        }

        public void Next()
        {
            // The button state doubles as a lock: both buttons stay disabled until the completion
            // handler runs.
            if (!NextButton.IsEnabled)
            {
                return;
            }

            if (ChangeCarStart != null)
            {
                ChangeCarStart(this, EventArgs.Empty);
            }

            NextButton.IsEnabled = false;
            PreviousButton.IsEnabled = false;

            // The index moves to the next allowed car before the animation; the slot contents are
            // swapped when it completes.
            do _currentCarIndex++;
            while (FilterCars != null && !FilterCars.Contains(_cars[_currentCarIndex].GetComponent<BaseDesignCar>().CarId));

            StartCoroutine(WaitForAnimation(
                _animation.PlayQueued(NextCarAnimationName),
                OnNextCompleted));
        }

        public void Previous()
        {
            if (!PreviousButton.IsEnabled)
            {
                return;
            }

            if (ChangeCarStart != null)
            {
                ChangeCarStart(this, EventArgs.Empty);
            }

            NextButton.IsEnabled = false;
            PreviousButton.IsEnabled = false;

            // Steps back at least once, skipping cars outside FilterCars. This stays in range
            // because PreviousButton is enabled only when LoadPreviousCar found an allowed car
            // before the current index.
            do _currentCarIndex--;
            while (FilterCars != null && !FilterCars.Contains(_cars[_currentCarIndex].GetComponent<BaseDesignCar>().CarId));

            StartCoroutine(WaitForAnimation(
                _animation.PlayQueued(PreviousCarAnimationName),
                OnPreviousCompleted));
        }

        private void LoadNextCar()
        {
            var next = _currentCarIndex + 1;
            if (FilterCars != null)
            {
                // Example: ids 0, 1, 2, 3 with filter 0 and 3 at index 0. Indices 1 and 2 are
                // skipped, and car 3 goes into NextCar.
                for (; _cars.Count > next; next++)
                {
                    var carId = _cars[next].GetComponent<BaseDesignCar>().CarId;
                    if (FilterCars.Contains(carId))
                        break;
                }
            }

            // Running off the end disables NextButton, which also makes Next return early.
            if (_cars.Count > next)
            {
                var nextCar = Instantiate(_cars[next]);
                nextCar.transform.SetParent(NextCar.transform, false);
                nextCar.GetComponent<BaseDesignCar>().Init();
                NextButton.IsEnabled = true;
            }
            else
            {
                NextButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same search backwards; previous &lt; 0 means no earlier allowed car.
        /// </summary>
        private void LoadPreviousCar()
        {
            var previous = _currentCarIndex - 1;
            if (FilterCars != null)
            {
                for (; previous >= 0; previous--)
                {
                    var carId = _cars[previous].GetComponent<BaseDesignCar>().CarId;
                    if (FilterCars.Contains(carId))
                        break;
                }
            }

            if (previous >= 0)
            {
                var previousCar = Instantiate(_cars[previous]);
                previousCar.transform.SetParent(PreviousCar.transform, false);
                previousCar.GetComponent<BaseDesignCar>().Init();
                PreviousButton.IsEnabled = true;
            }
            else
            {
                PreviousButton.IsEnabled = false;
            }
        }

        private void SetCurrentCar(GameObject currentCar)
        {
            _currentCar = currentCar;
            _currentCar.transform.SetParent(SelectCar.transform, false);
            if (ChangeCarEnd != null)
            {
                ChangeCarEnd(this, EventArgs.Empty);
            }

            // Slot positions are reset after the ChangeCarEnd handlers have run.
            NextCar.GetComponent<RectTransform>().anchoredPosition = NextCarDefaultPosition;
            PreviousCar.GetComponent<RectTransform>().anchoredPosition = PreviousCarDefaultPosition;
            SelectCar.GetComponent<RectTransform>().anchoredPosition = SelectCarDefaultPosition;
        }

        private void OnNextCompleted()
        {
            // The car leaving view on the far side is discarded.
            if (PreviousCar.transform.childCount > 0)
            {
                Destroy(PreviousCar.transform.GetChild(0).gameObject);
            }
            
            var selectCarGo = SelectCar.transform.GetChild(0).gameObject;
            selectCarGo.transform.SetParent(PreviousCar.transform, false);

            // Both buttons are re-enabled here; LoadNextCar then disables NextButton again if no
            // allowed car follows.
            NextButton.IsEnabled = true;
            PreviousButton.IsEnabled = true;

            // The instance already in NextCar becomes the current car rather than a new one being
            // instantiated.
            SetCurrentCar(NextCar.transform.GetChild(0).gameObject);

            LoadNextCar();
        }

        private void OnPreviousCompleted()
        {
            // Mirror of OnNextCompleted: the NextCar instance is dropped, the old current car
            // moves to NextCar and the PreviousCar instance becomes current.
            if (NextCar.transform.childCount > 0)
            {
                Destroy(NextCar.transform.GetChild(0).gameObject);
            }

            var selectCarGo = SelectCar.transform.GetChild(0).gameObject;
            selectCarGo.transform.SetParent(NextCar.transform, false);

            NextButton.IsEnabled = true;
            PreviousButton.IsEnabled = true;
            
            SetCurrentCar(PreviousCar.transform.GetChild(0).gameObject);

            LoadPreviousCar();
        }
    }
}
