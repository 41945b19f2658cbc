/*
 * Four daily games numbered 0 to 3; Max equals 4, their count.
 */
using UnityEngine;

public enum eDaily : int
{
	HiLoBaby = 0,
	PiggyPunch,
	FreeRacket,
	VaultRaid,
	Max
}
