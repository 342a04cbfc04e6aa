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
            // Group 2 is the wheel upgrade level, which sets both bounciness and friction.
            const int wheelGroup = 2;
            int countFrictionWheels = carCharacteristic.CountImprovements.FrictionWheels;
            int currentFrictionWheels = CarSpecificationHelper.Get(carCharacteristic.CarId, wheelGroup);

            
            // A new material is created on each Apply and shared by all the wheel colliders of
            // this car.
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
