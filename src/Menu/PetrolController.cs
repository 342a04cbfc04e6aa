/*
 * Refills a stored petrol value over time, both while the app is closed and while it runs.
 * Timestamps are seconds since Constans.StartDate, kept in Configuration.OldDateSetPetrolValue.
 * Start credits the time passed since the last save, and Update adds one step per TimeDelaySec of
 * play. Both save the timestamp, so the next launch counts only from there. The value is capped at
 * Constans.PetrolValueMax.
 */
using System;
using Assets.Scripts.GlobalSettings;
using UnityEngine;

namespace Assets.Scripts.Menu
{
    public class PetrolController : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Seconds per refill step; the default is five minutes.
        /// </summary>
        public float TimeDelaySec = 5*60;

        /// <summary>
        /// Fraction of the maximum added per step; the default is one percent.
        /// </summary>
        public float PercentStep = 1/100f;

        /// <summary>
        /// Seconds gathered toward the next in-game step; Update resets it to zero on each step.
        /// </summary>
        private float _currentTime;

        #endregion

        #region Unity Methods

        private void Start()
        {
            var currentTimeDate = DateTime.Now;
            // Seconds since Constans.StartDate, the unit stored in OldDateSetPetrolValue.
            var totalSeconds = (float) (currentTimeDate - Constans.StartDate).TotalSeconds;
        
            if (Configuration.PetrolValue >= Constans.PetrolValueMax)
            {
                Configuration.PetrolValue = Constans.PetrolValueMax;
                // Time spent full earns nothing: the timestamp moves to now, so a later launch
                // counts only from this moment.
                Configuration.OldDateSetPetrolValue = totalSeconds;
                return;
            }

            var oldDatePetrol = Configuration.OldDateSetPetrolValue;
            var secondsAfterLaunching = (float) Math.Truncate(totalSeconds - oldDatePetrol);
            // Example with the defaults: 900 s away gives 900 / 300 * 0.01 = 0.03 of the maximum.
            var result = (secondsAfterLaunching/TimeDelaySec)* PercentStep * Constans.PetrolValueMax;
            if (Configuration.PetrolValue + result > Constans.PetrolValueMax)
            {
                Configuration.PetrolValue = Constans.PetrolValueMax;
            }
            else
            {
                Configuration.PetrolValue += result;
            }
            Configuration.OldDateSetPetrolValue = totalSeconds;
            Debug.Log("Start petrol result: " + result + " PetrolValue: " + Configuration.PetrolValue + " totalSeconds: " + totalSeconds);
        }
        #endregion

        #region Public Properties

        public float LeftTimeSecForUpdate
        {
            get { return TimeDelaySec - _currentTime; }
        }

        public float TimeForMax
        {
            get
            {
                // Seconds needed to refill from the current value. For example, a maximum of 100
                // and a value of 90 give 10 / 1 * 300 = 3000. The larger of this and the time to
                // the next step is returned.
                var totalTime = (Constans.PetrolValueMax - Configuration.PetrolValue) / (Constans.PetrolValueMax * PercentStep) * TimeDelaySec;
                if (totalTime > LeftTimeSecForUpdate)
                {
                    return totalTime;
                }
                return LeftTimeSecForUpdate;
            }
        }

        #endregion

        #region UnityMethods

        private void Update()
        {
            _currentTime += Time.deltaTime;
            if (_currentTime < TimeDelaySec)
            {
                return;
            }
            _currentTime = 0f;
            var currentTimeDate = DateTime.Now;
            var totalSeconds = (float)(currentTimeDate - Constans.StartDate).TotalSeconds;
            var addedResult = PercentStep * Constans.PetrolValueMax;
            if (Configuration.PetrolValue + addedResult >= Constans.PetrolValueMax)
            {
                Configuration.PetrolValue = Constans.PetrolValueMax;
            }
            else
            {
                Configuration.PetrolValue += addedResult;
            }
            Configuration.OldDateSetPetrolValue = totalSeconds;
            Debug.Log("Add petrol value: " + addedResult + " PetrolValue: " + Configuration.PetrolValue + " totalSeconds: " + totalSeconds);
        }

        #endregion
    }
}
