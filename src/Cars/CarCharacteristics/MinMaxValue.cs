/*
 * Holds a Min/Max range and maps an upgrade level linearly into it. Callers pass the current level
 * and the level count, and get Min plus that fraction of the span.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cars.CarCharacteristics
{
	public class MinMaxValue<T>
	{
        [SerializeField]
		public T Min;
        [SerializeField]
		public T Max;
	}

    [System.Serializable]
    public class MinMaxValue : MinMaxValue<float>
    {}

    public static class MinMaxValueExtension
    {
        public static float GetValue(this MinMaxValue<float> parent, float currentValue, float maxValue)
		{
			// Example: Min 2, Max 10, currentValue 3, maxValue 4 gives 2 + 8 * 3 / 4 = 8. A
			// maxValue of 0 gives infinity or NaN.
			return parent.Min + ((parent.Max - parent.Min) * currentValue / maxValue);
		}

        public static int GetValue(this MinMaxValue<int> parent, int currentValue, int maxValue)
        {
            // The product is taken before the integer division truncates: Min 0, Max 10, level 1
            // of 3 gives 10 / 3 = 3. A maxValue of 0 throws DivideByZeroException.
            return parent.Min + ((parent.Max - parent.Min) * currentValue / maxValue);
        }

        public static float GetNormalValue(this MinMaxValue<float> parent, float currentValue, float maxValue)
        {
            float min = parent.Min;
            float max = parent.Max;

            return min + ((max - min) * currentValue / maxValue);
        }

        public static int GetNormalValue(this MinMaxValue<int> parent, int currentValue, int maxValue)
        {
            int min = parent.Min;
            int max = parent.Max;

            return min + ((max - min) * currentValue / maxValue);
        }
    }
}
