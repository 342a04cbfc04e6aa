/*
 * Tunes every WheelJoint2D on Body from the car's suspension upgrade level. The joints are sorted
 * by the name of their connected body. Each joint's damping ratio and frequency are scaled by a
 * factor that drops by 0.1 from one joint to the next.
 */
using System.Linq;
using Assets.Scripts.Cars.CarCharacteristics;
using Assets.Scripts.Helper;
using UnityEngine;

namespace Assets.Scripts.Cars.CarSettings
{
	public class SuspensionBehavior : BaseCarSetting
	{
	    public GameObject Body;

	    public override void Apply(CarCharacteristic carCharacteristic)
	    {
            int countImprovements = carCharacteristic.CountImprovements.Suspension;
	        int currentImprovements = CarSpecificationHelper.Get(carCharacteristic.CarId, CarSpecificationHelper.SuspensionKey);

	        // Sorting makes the factor follow the wheel body names rather than component order.
	        // Every joint needs a connected body, because the key selector reads its name.
	        var joints = Body.GetComponents<WheelJoint2D>().OrderBy(s => s.connectedBody.name).ToList();

	        float factor = 1;
            foreach (WheelJoint2D joint in joints)
            {
                var suspension = new JointSuspension2D
                                     {
                                         dampingRatio = carCharacteristic.DampingRatio.GetValue(currentImprovements, countImprovements) * factor,
                                         frequency = carCharacteristic.Frequency.GetValue(currentImprovements, countImprovements) * factor,
                                         angle = 90
                                     };
                // Example: three joints get the factors 1, 0.9 and 0.8.
                factor -= 0.1f;

                joint.suspension = suspension;
            }
	    }
	}
}
