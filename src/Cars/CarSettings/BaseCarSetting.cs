using Assets.Scripts.Attributes;
using Assets.Scripts.Cars.CarCharacteristics;
using UnityEngine;

namespace Assets.Scripts.Cars.CarSettings
{
	/// <summary>
	/// Base for car components that read a CarCharacteristic in Apply and set their own tuning
	/// values from it.
	/// </summary>
	public abstract class BaseCarSetting : MonoBehaviour
	{
		/// <summary>
		/// Применить параметры
		/// </summary>
		public abstract void Apply(CarCharacteristic carCharacteristic);
	}
}
