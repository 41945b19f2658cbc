/*
 * Lists achievement categories as int values numbered from zero, TotalCash 0 through Misc 17.
 */
using UnityEngine;

public enum eAchievementType : int
{
	TotalCash,
	CPS,
	LootCollected,
	CashSpent,
	ItemCount,
	TotalItemCount,
	UpgradesCount,
	Coins,
	Cities,
	Time,
	Underboss,
	UnderbossLevels,
	BossPerks,
	Ranks,
	Missions,
	SpecialMissions,
	Hits,
	Misc
}
