using UnityEngine;

public enum ePowerup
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
