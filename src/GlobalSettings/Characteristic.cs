/*
 * Enumerates five car characteristics, implicitly numbered 0 to 4 in declaration order.
 */
using System;

namespace Assets.Scripts.GlobalSettings
{
	[Serializable]
	public enum Characteristic
	{
		CarEngine,
		Transmission,
		Wheels,
		Suspension,
		FuelConsumption
	}
}
