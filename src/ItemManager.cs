/*
 * Declares two int-backed enums, one for loot event kinds and one for item kinds, numbered from
 * zero in declaration order.
 */
using UnityEngine;

public enum eLootType : int
{
	Loot,
	Sabotage,
	ManagementGlitch,
	Counterfeit,
	BentCop,
	OnTheTake,
	BossVisit,
	Capo,
	Heist,
	Stash,
	UnknownPackage,
	LuckyDay,
	Audit,
	Moll,
	Raid,
	DayInCourt,
	JailTime,
	GoldBar,
	NewDelivery,
	Snitch,
	FourLeafClover,
	MinigameMission,
	Max
}

public enum eItem : int
{
	Invalid = -1,
	Thug,
	Hustler,
	Cleaner,
	Fraudster,
	LoanShark,
	ChopShop,
	Dealer,
	Lieutenant,
	BentCop,
	Smuggler,
	Protection,
	BankRobber,
	StripClub,
	Capo,
	RaceTrack,
	Underboss,
	Weapons,
	Casino,
	Lab,
	Government,
	/// <summary>
	/// Max is 20, the count of real items; Invalid (-1) sits outside that range.
	/// </summary>
	Max
}
