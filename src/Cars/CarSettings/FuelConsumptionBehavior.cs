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
            // Group 4 is the fuel upgrade level, despite the constant's name, and it is matched
            // against the PetrolConsumption step count.
            const int suspensionGroup = 4;
            int countImprovements = carCharacteristic.CountImprovements.PetrolConsumption;
            int currentImprovements = CarSpecificationHelper.Get(carCharacteristic.CarId, suspensionGroup);

            FuelConsumption = carCharacteristic.FuelConsumption.GetValue(currentImprovements, countImprovements);
        }
	}
}
