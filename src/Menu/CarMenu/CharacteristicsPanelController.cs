/*
 * Draws six progress bars for the car selected in ChangeCarController: speed, passability and fuel
 * economy, each at the car's current upgrade steps and at full upgrade. Start first scans every
 * car in ChangeCarController.Cars for the highest fully upgraded value of each measure, and all
 * bars are scaled against those maxima so bars compare across cars. Current values use stored
 * steps from CarSpecificationHelper, maximum values use the step limits from
 * GlobalCarCharacteristics, and both go through the same Calculate formulas. The bars are redrawn
 * when a car change ends and when Configuration reports changed specifications.
 */
using Assets.Scripts.Cars;
using Assets.Scripts.Cars.CarCharacteristics;
using Assets.Scripts.Controls;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Menu.CarMenu
{
    public class CharacteristicsPanelController : MonoBehaviour
    {
        #region Unity Public members
        public ProgressBarBehavior CurrentSpeed;
        public ProgressBarBehavior MaxSpeed;
        public ProgressBarBehavior CurrentPassability;
        public ProgressBarBehavior MaxPassability;
        public ProgressBarBehavior CurrentFuelConsumption;
        public ProgressBarBehavior MaxFuelConsumption;

        public ChangeCarController ChangeCarController;
        #endregion

        #region Public properties
        /// <summary>
        /// These three hold the largest fully upgraded value of each measure over all menu cars;
        /// they are set once in Start and used as divisors in UpdateCharacteristics.
        /// </summary>
        public float AbsoluteMaxSpeed { get; private set; }
        public float AbsoluteMaxPassability { get; private set; }
        public float AbsoluteMaxFuelConsumption { get; private set; }
        #endregion

        #region Unity Methods
        /// <summary>
        /// Each maximum starts at the float default 0 and takes any car's value at least as large,
        /// so after the loop it is the largest over all cars. UpdateCharacteristics runs last
        /// because it divides by those maxima.
        /// </summary>
        void Start()
        {
            ChangeCarController.ChangeCarStart += OnChangeCarStart;
            ChangeCarController.ChangeCarEnd += OnChangeCarEnd;
            Configuration.ChangeSpecifications += OnChangeSpecifications;

            foreach (var car in ChangeCarController.Cars)
            {
                short carId = car.GetComponent<BaseDesignCar>().CarId;
                var maxSpeed = CalculateMaxSpeed(carId);
                var maxPassability = CalculateMaxPassability(carId);
                var maxFuelConsumption = CalculateMaxFuelConsumption(carId);

                if (AbsoluteMaxSpeed <= maxSpeed)
                {
                    AbsoluteMaxSpeed = maxSpeed;
                }

                if (AbsoluteMaxPassability <= maxPassability)
                {
                    AbsoluteMaxPassability = maxPassability;
                }

                if (AbsoluteMaxFuelConsumption <= maxFuelConsumption)
                {
                    AbsoluteMaxFuelConsumption = maxFuelConsumption;
                }
            }

            UpdateCharacteristics();
        }

        /// <summary>
        /// Unsubscribes all three handlers, including the static Configuration event, so that event
        /// does not keep a reference to this destroyed component.
        /// </summary>
        void OnDestroy()
        {
            ChangeCarController.ChangeCarStart -= OnChangeCarStart;
            ChangeCarController.ChangeCarEnd -= OnChangeCarEnd;
            Configuration.ChangeSpecifications -= OnChangeSpecifications;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The changed car id is ignored; the bars are always redrawn for the currently selected
        /// car.
        /// </summary>
        private void OnChangeSpecifications(int carId)
        {
            UpdateCharacteristics();
        }

        /// <summary>
        /// Nothing happens when a car change starts; the bars update only when it ends.
        /// </summary>
        private void OnChangeCarStart(object sender, EventArgs args)
        {
        }

        private void OnChangeCarEnd(object sender, EventArgs args)
        {
            UpdateCharacteristics();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Each bar shows a value divided by the absolute maximum, since 1 − (max − v)/max equals
        /// v/max. Example: absolute max speed 200 and a car whose full speed is 150 give 0.75; its
        /// current speed 100 gives 0.5.
        /// </summary>
        public void UpdateCharacteristics()
        {
            var carId = ChangeCarController.CurrentCarId;

            float maxSpeed = CalculateMaxSpeed(carId);
            float maxPassability = CalculateMaxPassability(carId);
            float maxFuelConsumption = CalculateMaxFuelConsumption(carId);

            this.MaxSpeed.Progress = 1 - ((AbsoluteMaxSpeed - maxSpeed) / AbsoluteMaxSpeed);
            this.MaxPassability.Progress = 1 - ((AbsoluteMaxPassability - maxPassability) / AbsoluteMaxPassability);
            this.MaxFuelConsumption.Progress = 1 - ((AbsoluteMaxFuelConsumption - maxFuelConsumption) / AbsoluteMaxFuelConsumption);

            float currentSpeed = CalculateCurrentSpeed(carId);
            float currentPassability = CalculateCurrentPassability(carId);
            float currentFuelConsumption = CalculateCurrentFuelConsumption(carId);

            this.CurrentSpeed.Progress = 1 - ((AbsoluteMaxSpeed - currentSpeed) / AbsoluteMaxSpeed);
            this.CurrentPassability.Progress = 1 - ((AbsoluteMaxPassability - currentPassability) / AbsoluteMaxPassability);
            this.CurrentFuelConsumption.Progress = 1 - ((AbsoluteMaxFuelConsumption - currentFuelConsumption) / AbsoluteMaxFuelConsumption);
        }

        #region CalculateMax methods
        /// <summary>
        /// Maximum values pass each characteristic's improvement count as the step, which describes
        /// the fully upgraded car.
        /// </summary>
        private float CalculateMaxSpeed(int carId)
        {
            var carCharacteristic = GlobalCarCharacteristics.GetCharacteristic(carId);

            int countImprovementsEngine = carCharacteristic.CountImprovements.CarEngine;

            return CalculateSpeed(carCharacteristic, countImprovementsEngine);
        }

        private float CalculateMaxPassability(int carId)
        {
            var carCharacteristic = GlobalCarCharacteristics.GetCharacteristic(carId);

            int countImprovementsEngine = carCharacteristic.CountImprovements.CarEngine;
            int countImprovementsTransmission = carCharacteristic.CountImprovements.Transmission;
            int countImprovementsWheel = carCharacteristic.CountImprovements.FrictionWheels;
            int countImprovementsSuspension = carCharacteristic.CountImprovements.Suspension;

            return CalculatePassability(carCharacteristic, countImprovementsEngine, countImprovementsTransmission, countImprovementsWheel, countImprovementsSuspension);
        }

        private float CalculateMaxFuelConsumption(int carId)
        {
            var carCharacteristic = GlobalCarCharacteristics.GetCharacteristic(carId);

            int countImprovementsPetrol = carCharacteristic.CountImprovements.PetrolConsumption;

            return CalculateFuelConsumption(carCharacteristic, countImprovementsPetrol);
        }
        #endregion

        #region CalculateCurrent methods
        /// <summary>
        /// Current values pass this car's stored steps where the maximum methods pass the limits.
        /// </summary>
        private float CalculateCurrentSpeed(int carId)
        {
            var carCharacteristic = GlobalCarCharacteristics.GetCharacteristic(carId);

            int countImprovementsEngine = CarSpecificationHelper.Get(carId, (int)Characteristic.CarEngine);

            return CalculateSpeed(carCharacteristic, countImprovementsEngine);
        }

        private float CalculateCurrentPassability(int carId)
        {
            var carCharacteristic = GlobalCarCharacteristics.GetCharacteristic(carId);

            int countImprovementsEngine = CarSpecificationHelper.Get(carId, (int)Characteristic.CarEngine);
            int countImprovementsTransmission = CarSpecificationHelper.Get(carId, (int)Characteristic.Transmission);
            int countImprovementsWheel = CarSpecificationHelper.Get(carId, (int)Characteristic.Wheels);
            int countImprovementsSuspension = CarSpecificationHelper.Get(carId, (int)Characteristic.Suspension);

            return CalculatePassability(carCharacteristic, countImprovementsEngine, countImprovementsTransmission, countImprovementsWheel, countImprovementsSuspension);
        }

        private float CalculateCurrentFuelConsumption(int carId)
        {
            var carCharacteristic = GlobalCarCharacteristics.GetCharacteristic(carId);

            int countImprovementsPetrol = CarSpecificationHelper.Get(carId, (int)Characteristic.FuelConsumption);

            return CalculateFuelConsumption(carCharacteristic, countImprovementsPetrol);
        }
        #endregion

        #region Calculate methods
        /// <summary>
        /// Speed depends only on the engine step, with the engine improvement count as its limit.
        /// </summary>
        private float CalculateSpeed(CarCharacteristic carCharacteristic, int currentStep)
        {
            int maxStep = carCharacteristic.CountImprovements.CarEngine;
            return carCharacteristic.FullSpeed.GetNormalValue(currentStep, maxStep);
        }

        /// <summary>
        /// Passability is a weighted sum of six values: engine torque at the engine step, averaged
        /// transmission torque, wheel bounciness and friction at the wheel step, and damping ratio
        /// and frequency at the suspension step.
        /// </summary>
        private float CalculatePassability(CarCharacteristic carCharacteristic, int currentStepEngine, int currentStepTransmission, int currentStepWheel, int currentStepSuspension)
        {
            int maxStepEngine = carCharacteristic.CountImprovements.CarEngine;
            int maxStepTransmission = carCharacteristic.CountImprovements.Transmission;
            int maxStepWheel = carCharacteristic.CountImprovements.FrictionWheels;
            int maxStepSuspension = carCharacteristic.CountImprovements.Suspension;

            float motorTorque = carCharacteristic.MotorTorque.GetNormalValue(currentStepEngine, maxStepEngine);
            // Averages the transmission-step value over every DistributionTorque entry.
            float distributionTorque = carCharacteristic.DistributionTorque.Select(s => s.GetNormalValue(currentStepTransmission, maxStepTransmission)).Sum()
                / carCharacteristic.DistributionTorque.Length;
            float wheelBounciness = carCharacteristic.WheelBounciness.GetNormalValue(currentStepWheel, maxStepWheel);
            float wheelFriction = carCharacteristic.WheelFriction.GetNormalValue(currentStepWheel, maxStepWheel);
            float dampingRatio = carCharacteristic.DampingRatio.GetNormalValue(currentStepSuspension, maxStepSuspension);
            float frequency = carCharacteristic.Frequency.GetNormalValue(currentStepSuspension, maxStepSuspension);

            // Resulting weights: torque 27.5, distribution 30, bounciness 5, friction 27.5,
            // damping 5 and frequency 0.5, since the frequency weight multiplies by 10 rather than
            // rate.
            const float rate = 100;
            const float rateMotorTorque = 0.275f*rate;
            const float rateDistributionTorque = 0.3f * rate;
            const float rateBounciness = 0.05f * rate;
            const float rateFriction = 0.275f * rate;
            const float rateDampingRatio = 0.05f * rate;
            const float rateFrequency = 0.05f * 10f;

            return motorTorque * rateMotorTorque
                + distributionTorque * rateDistributionTorque
                + wheelBounciness *  rateBounciness
                + wheelFriction * rateFriction
                + dampingRatio * rateDampingRatio
                + frequency * rateFrequency;
        }

        /// <summary>
        /// Inverts consumption so a car that uses less fuel scores higher and gets a longer bar;
        /// consumption 8 gives 1000/8 = 125, consumption 10 gives 100.
        /// </summary>
        private float CalculateFuelConsumption(CarCharacteristic carCharacteristic, int currentStep)
        {
            int maxStep = carCharacteristic.CountImprovements.PetrolConsumption;
            float consumption = carCharacteristic.FuelConsumption.GetNormalValue(currentStep, maxStep);
            return 1000 / consumption;
        }
        #endregion
        #endregion
    }
}
