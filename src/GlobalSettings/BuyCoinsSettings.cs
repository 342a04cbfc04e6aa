/*
 * Defines coin packs, display price strings and a weekday bonus. TryGetCoins looks up a pack's
 * base amount and multiplies it by one plus the bonus for the current local weekday.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.GlobalSettings
{
	public static class BuyCoinsSettings
	{
		/// <summary>
		/// Indexed by (int)DayOfWeek, where Sunday is 0, so it needs seven entries in
		/// Sunday-to-Saturday order.
		/// </summary>
		private static readonly float[] DiscountTable = new[]
            {
				0.5f,   // 1.5 x 1.0      SUNDAY
				0.1f,   // 1.1 x 1.0      MONDAY
				0.2f,   // 1.2 x 1.0      TUESDAY
				0.3f,   // 1.3 x 1.0      WEDNESDAY
				0.5f,   // 1.5 x 1.0      THURSDAY
				1.0f,   // 2.0 x 1.0      FRIDAY
				0.75f   // 1.75 x 1.0     SATURDAY
			};

		private static readonly Dictionary<string, int> Coins = new Dictionary
            <string, int>
		{
			{"coins.2700", 2700 },
			{"coins.8200", 8200 },
			{"coins.14200", 14200 },
			{"coins.35000", 35000 },
			{"coins.87650", 87650 },
			{"coins.220000", 220000 }
		};

		/// <summary>
		/// Uses the same keys as Coins, plus season keys that have no coin amount.
		/// </summary>
		public static Dictionary<string, string> PriceCoins_RUB { get; private set; }

		public static Dictionary<string, string> PriceCoins_USD { get; private set; }

		public static int CoinsByVideoAdvFinished = 1000;

		static BuyCoinsSettings()
		{
			PriceCoins_RUB = new Dictionary
                <string, string>
			{
				{"coins.2700", "69 РУБ."},
				{"coins.8200", "199 РУБ."},
				{"coins.14200", "329 РУБ."},
				{"coins.35000", "659 РУБ."},
				{"coins.87650", "1 659 РУБ."},
				{"coins.220000", "3 309 РУБ."},
				{"seasons.season1", "199 РУБ."},
				{"seasons.season2", "329 РУБ."}
			};

			PriceCoins_USD = new Dictionary
			<string, string>
			{
				{"coins.2700", "0.99 $"},
				{"coins.8200", "3.49 $"},
				{"coins.14200", "5.49 $"},
				{"coins.35000", "11.99 $"},
				{"coins.87650", "28.99 $"},
				{"coins.220000", "59.99 $"},
				{"seasons.season1", "3.49 $"},
				{"seasons.season2", "5.49 $"}
			};

		}

		public static float GetCurrentDiscount()
		{
			var dayNumber = DateTime.Now.DayOfWeek;
			return DiscountTable[(int)dayNumber];
		}

		public static bool TryGetCoins(string key, out int value)
		{
			value = 0;
			// An unknown key returns false and leaves value at 0.
			if (!Coins.TryGetValue(key, out var val))
				return false;

			// The cast truncates. For "coins.2700" on Friday, (1.0 + 1) * 2700 = 5400; on Monday,
			// (0.1 + 1) * 2700 gives 2970.
			value = (int)((GetCurrentDiscount() + 1f) * val);
			return true;
		}
	}
}
