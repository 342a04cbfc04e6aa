using UnityEngine;

namespace Assets.Scripts.Cars.CarCharacteristics
{
    /// <summary>
    /// Number of upgrade steps per group. Each step count is the divisor when a level is mapped
    /// onto a MinMaxValue, so zero here makes that mapping divide by zero.
    /// </summary>
    [System.Serializable]
    public class CountImprovements
    {
        public int CarEngine;
        public int Transmission;
        public int FrictionWheels;
        public int Suspension;
        public int PetrolConsumption;
    }

    /// <summary>
    /// Характеристика автомобиля
    /// </summary>
    [System.Serializable]
	[CreateAssetMenu(fileName = "CarCharacteristic", menuName = "Prefs/Settings/CarCharacteristic", order = 0)]
	public class CarCharacteristic : ScriptableObject
	{
        /// <summary>
        /// Идентификатор машины
        /// </summary>
        public int CarId;

        /// <summary>
        /// Колличество степеней улучщения
        /// </summary>
        public CountImprovements CountImprovements;

        /// <summary>
        /// Вращение заднего колеса
        /// </summary>
        public MinMaxValue MotorTorque;

        /// <summary>
        /// Максимальная скорость
        /// </summary>
        public MinMaxValue FullSpeed;

        /// <summary>
        /// Потребление топлива
        /// </summary>
        public MinMaxValue FuelConsumption;

        /// <summary>
        /// Продолжительность амортизации ударов
        /// </summary>
        public MinMaxValue WheelBounciness;

        /// <summary>
        /// Трение колеса об поверхность
        /// </summary>
        public MinMaxValue WheelFriction;

        /// <summary>
        /// Продолжительность амортизации упругости
        /// </summary>
        public MinMaxValue DampingRatio;

        /// <summary>
        /// Амплитуда амортизации упругости
        /// </summary>
        public MinMaxValue Frequency;

        /// <summary>
        /// Распределение крутящего момента по осям
        /// </summary>
        public MinMaxValue[] DistributionTorque;

        /// <summary>
        /// Empty; the asset is created through the CreateAssetMenu entry instead.
        /// </summary>
        public static void CreateAsset()
        {
        }
	}
}
