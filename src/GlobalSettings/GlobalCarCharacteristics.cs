/*
 * Caches car characteristic assets from Resources, keyed by each asset's CarId. Load must run
 * before GetCharacteristic. It clears the cache and probes folders Car_0 through Car_20 inclusive,
 * skipping missing ones. Two assets with the same CarId make Add throw, and unknown ids throw
 * ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Cars.CarCharacteristics;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.GlobalSettings
{
	public static class GlobalCarCharacteristics
	{
		private static readonly Dictionary<int, CarCharacteristic> CarCharacteristics = new Dictionary<int, CarCharacteristic>();

		public static void Load()
		{
			CarCharacteristics.Clear();

			var carCount = 20;
            for (int i = 0; i <= carCount; i++)
			{
				var resource = Resources.Load<CarCharacteristic>("Data/Cars/Car_" + i + "/Car_Characteristic");
				
				if (resource == null)
					continue;

				CarCharacteristics.Add(resource.CarId, resource);
			}

		}

		public static CarCharacteristic GetCharacteristic(int carId)
		{
			if (!CarCharacteristics.TryGetValue(carId, out var result))
			{
				throw new ArgumentOutOfRangeException("carId (" + carId +")");
			}

			return result;
		}
	}
}
