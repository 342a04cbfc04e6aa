/*
 * Reads and writes ten per-car byte values kept in Configuration as a Base64 string, caching the
 * decoded array per car id. Get and Set both decode on first use, check the length and cache the
 * array. Set then changes one byte and writes the whole array back.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Helper
{
    public static class CarSpecificationHelper
    {
        private static readonly Dictionary<int, byte[]> _cacheCarSpecification = new Dictionary<int, byte[]>(2);


        /// <summary>
        /// Equals the number of key constants below, 0 to 9. A decoded array of any other length
        /// throws before it is cached.
        /// </summary>
        public const int CountKeys = 10;

        public const int CarEngineKey = 0;
        public const int TransmissionKey = 1;
        public const int WheelsKey = 2;
        public const int SuspensionKey = 3;
        public const int FuelConsumptionKey = 4;
        public const int DesignBodyKey = 5;
        public const int DesignCabinKey = 6;
        public const int DesignWheelKey = 7;
        public const int DesignGraffitiKey = 8;
        public const int DesignGraffitiColorKey = 9;

        public static int Get(int carId, int key)
        {
            byte[] array;
            if (!_cacheCarSpecification.TryGetValue(carId, out array))
            {
                array = Convert.FromBase64String(Configuration.GetCarSpecifications(carId));
                if (array.Length != CountKeys)
                {
                    throw new IndexOutOfRangeException("array.Length(" + array.Length + ") != CountKeys");
                }
                // Once an array is cached, later calls use it without re-reading Configuration. A
                // key outside 0 to 9 throws IndexOutOfRangeException on the array index.
                _cacheCarSpecification.Add(carId, array);
            }
            return array[key];
        }

        public static void Set(int carId, int key, int value)
        {
            byte[] array;
            if (!_cacheCarSpecification.TryGetValue(carId, out array))
            {
                array = Convert.FromBase64String(Configuration.GetCarSpecifications(carId));
                if (array.Length != CountKeys)
                {
                    throw new IndexOutOfRangeException("array.Length(" + array.Length + ") != CountKeys");
                }
                _cacheCarSpecification.Add(carId, array);
            }
            // The cast keeps only the low 8 bits under C#'s default unchecked arithmetic, so 300
            // becomes 44 and -1 becomes 255.
            array[key] = (byte)value;
            Configuration.SetCarSpecifications(carId, Convert.ToBase64String(array));
        }
    }
}
