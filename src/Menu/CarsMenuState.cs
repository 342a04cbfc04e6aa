/*
 * Lists cars menu states with explicit values 0 to 4; None is zero.
 */
using System;

namespace Assets.Scripts.Menu
{
	[Serializable]
	public enum CarsMenuState
	{
		None = 0,
		SelectingCar = 1,
		UpdateCharacteristic = 2,
		UpdateDesign = 3,
		UpdateGraffiti = 4
	}
}
