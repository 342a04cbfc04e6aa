/*
 * Builds one physics material from the car's wheel upgrade level and assigns it to every wheel
 * collider.
 */
using Assets.Scripts.Cars.CarCharacteristics;
using Assets.Scripts.Helper;
using UnityEngine;

namespace Assets.Scripts.Cars.CarSettings
{
    public class WheelsBehavior : BaseCarSetting
    {
        public Collider2D[] ColliderWheels;

        public override void Apply(CarCharacteristic carCharacteristic)
        {
            // The wheel upgrade level sets both bounciness and friction.
            int countFrictionWheels = carCharacteristic.CountImprovements.FrictionWheels;
            int currentFrictionWheels = CarSpecificationHelper.Get(carCharacteristic.CarId, CarSpecificationHelper.WheelsKey);

            
            // Each Apply creates a fresh material that all colliders share, so every wheel gets
            // the same bounciness and friction. Level 2 of 4 with a friction range of 0.4 to 0.8
            // gives 0.6.
            var physicalMaterial = new PhysicsMaterial2D
                {
                    bounciness = carCharacteristic.WheelBounciness.GetValue(currentFrictionWheels, countFrictionWheels),
                    friction = carCharacteristic.WheelFriction.GetValue(currentFrictionWheels, countFrictionWheels)
                };

            foreach (var colliderWheel in ColliderWheels)
            {
                colliderWheel.sharedMaterial = physicalMaterial;
            }
        }
	}
}
