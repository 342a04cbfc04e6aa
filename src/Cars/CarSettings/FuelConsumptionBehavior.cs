/*
 * Computes fuel consumption by mapping the car's stored fuel upgrade level linearly between the
 * Min and Max of the FuelConsumption range.
 */
using Assets.Scripts.Cars.CarCharacteristics;
using Assets.Scripts.Helper;
using UnityEngine;

namespace Assets.Scripts.Cars.CarSettings
{
	public class FuelConsumptionBehavior : BaseCarSetting
	{
        /// <summary>
        /// Потребление бензина
        /// </summary>
        public float FuelConsumption { get; protected set; }


        public override void Apply(CarCharacteristic carCharacteristic)
        {
            // The fuel upgrade level is matched against the PetrolConsumption step count.
            int countImprovements = carCharacteristic.CountImprovements.PetrolConsumption;
            int currentImprovements = CarSpecificationHelper.Get(carCharacteristic.CarId, CarSpecificationHelper.FuelConsumptionKey);

            // A PetrolConsumption count of 0 makes the float division yield infinity or NaN.
            FuelConsumption = carCharacteristic.FuelConsumption.GetValue(currentImprovements, countImprovements);
        }
	}
}
