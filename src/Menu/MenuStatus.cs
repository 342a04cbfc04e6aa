/*
 * Lists menu statuses with explicit values 0 to 7; None is zero, Busy is 1.
 */
using System;

namespace Assets.Scripts.Menu
{
	[Serializable]
	public enum MenuStatus
	{
		None = 0,		
		Busy = 1,
		StartMenu = 2,
		CarsMenu = 3,
		RacesMenu = 4,
		RaceInfoNext = 5,
		CarsMenuNext = 6,
		RaceInfoLoading = 7
	}
}
