/*
 * Sets the car's top speed and motor torque from its engine upgrade level. Apply maps the stored
 * level, out of the engine step count, through both ranges, and CarMovement2D reads the results
 * when adding wheel torque.
 */
using Assets.Scripts.Cars.CarCharacteristics;
using Assets.Scripts.Helper;
using UnityEngine;

namespace Assets.Scripts.Cars.CarSettings
{
    public class EngineBehavior : BaseCarSetting
    {
        /// <summary>
        /// Сила рывка
        /// </summary>
        public float MotorTorque { get; protected set; }

        /// <summary>
        /// Максимальная скорость
        /// </summary>
        public float FullSpeed { get; protected set; }

        public override void Apply(CarCharacteristic carCharacteristic)
        {
            // The engine upgrade level is kept separately for each car.
            int countImprovements = carCharacteristic.CountImprovements.CarEngine;
            // Level 0 yields each range's Min; a level equal to the step count yields its Max.
            int currentImprovements = CarSpecificationHelper.Get(carCharacteristic.CarId, CarSpecificationHelper.CarEngineKey);

            FullSpeed = carCharacteristic.FullSpeed.GetValue(currentImprovements, countImprovements);
            MotorTorque = carCharacteristic.MotorTorque.GetValue(currentImprovements, countImprovements);
        }
    }
}
