/*
 * Tracks a consecutive-day bonus. CheckEveryDayBonus counts whole days since Constans.StartDate
 * and compares that count with the stored day. A later day extends the streak; a gap of two or
 * more days restarts it at 1. It then shows the bonus menu for that streak.
 */
using System;
using Assets.Scripts.Menu;
using UnityEngine;

namespace Assets.Scripts.GlobalSettings
{
	public static class DayBonusSettings
	{
		/// <summary>Price by day.</summary>
		private static readonly float[] DayBonusItems =
		{
			10, 20, 30, 45, 60, 75, 100
		};

		private static int GetIndexByDay(int countDayBonus)
		{
			// Streaks start at 1. A count of 1 gives index 0 (10), a count of 9 clamps to index 6
			// (100), and a count of 0 gives -1, which GetBonusByDay returns as 0.
			return countDayBonus - 1 < DayBonusItems.Length
				? countDayBonus - 1
				: DayBonusItems.Length - 1;
		}

		/// <summary>Get day of bonus</summary>
		public static Single GetBonusByDay()
		{
			var idx = GetIndexByDay(Configuration.CountDayBonus);
			if (idx >= 0)
			{
				return GetBonusByIndex(idx);
			}

			return 0;
		}

		public static Single GetBonusByIndex(Int32 index)
		{
			if (index < 0)
				throw new IndexOutOfRangeException();

			var idx = index < DayBonusItems.Length
				? index
				: DayBonusItems.Length - 1;
			return DayBonusItems[idx];
		}

		public static void CheckEveryDayBonus()
		{
			var currentDate = DateTime.Now;
			var oldDay = Configuration.OldShowEveryDayBonus;
			var currentDay = (currentDate - Constans.StartDate).TotalDays;
			var day = (int)currentDay;

			// The first run only stores yesterday's day number, so a later check on the same day
			// sees deltaDay 1 and shows the bonus.
			if (oldDay == 0)
			{
				Configuration.OldShowEveryDayBonus = day - 1;
				Debug.Log("CheckEveryDayBonus>>>oldDay == 0");
				return;
			}

			if (currentDay <= 0)
			{
				Debug.Log("CheckEveryDayBonus>>>currentDay <= 0");
				return;
			}

			var deltaDay = day - oldDay;
			if (deltaDay < 1)
			{
				Debug.Log("CheckEveryDayBonus>>>currentDay - oldDay < 1 deltaDay: " + deltaDay.ToString("0.000"));
				return;
			}

			// With a stored day of 100 and today at 103, deltaDay is 3, so the count resets to 0
			// and the increment below makes it 1.
			if (deltaDay >= 2)
			{
				Debug.Log("CheckEveryDayBonus>>>currentDay - oldDay >= 2 deltaDay: " + deltaDay.ToString("0.000"));
				Configuration.CountDayBonus = 0;
			}

			Configuration.OldShowEveryDayBonus = day;
			Configuration.CountDayBonus++;

			var countDayBonus = Configuration.CountDayBonus;
			Debug.Log("CheckEveryDayBonus>>>ShowEveryDayBonus!!! deltaDay: " + deltaDay + " day: " + day + " countDayBonus: " + countDayBonus);

			var idx = GetIndexByDay(countDayBonus);
			MessageBoxMenu.Instance.ShowEveryDayBonus(idx);
		}
	}
}
