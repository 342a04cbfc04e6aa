/*
 * Works out each wheel's share of motor torque from the transmission upgrade level; CarMovement2D
 * multiplies MotorTorque by these shares per wheel.
 */
using Assets.Scripts.Cars.CarCharacteristics;
using Assets.Scripts.Helper;
using UnityEngine;

namespace Assets.Scripts.Cars.CarSettings
{
	public class TransmissionBehavior : BaseCarSetting
    {
        public Rigidbody2D[] RigidbodyWheels;

        public float[] DistributionTorque
        {
            get; set;
        }

        public override void Apply(CarCharacteristic carCharacteristic)
        {
            // One share per wheel body, matched by index. The characteristic's DistributionTorque
            // must have at least as many ranges, or the indexing throws.
            DistributionTorque = new float[RigidbodyWheels.Length];

            int countImprovements = carCharacteristic.CountImprovements.Transmission;
            int currentImprovements = CarSpecificationHelper.Get(carCharacteristic.CarId, CarSpecificationHelper.TransmissionKey);

            for (int i = 0; i < RigidbodyWheels.Length; i++)
            {
                DistributionTorque[i] = carCharacteristic.DistributionTorque[i].GetValue(currentImprovements, countImprovements);
            }
        }
	}
}
