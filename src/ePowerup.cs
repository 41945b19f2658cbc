/*
 * Ten power-up IDs using the default int base, DameTime 0 through BigTime 9.
 */
using UnityEngine;

public enum ePowerupID
{
	DameTime,
	QuickCops,
	BigPeepers,
	FastForward,
	HouseWork,
	OffTheClock,
	SilkHat,
	Sweetheart,
	Godmother,
	BigTime
}
