/*
 * Fourteen tutorial stages numbered in declaration order, Laundering 0 through DailyGames 13.
 */
using UnityEngine;

public enum eTutorialStage : int
{
	Laundering,
	HotLoot,
	Missions,
	Dropins,
	Rackets,
	RacketUpgrades,
	Cities,
	Bosses,
	Perks,
	SpecialMissions,
	Powerups,
	Shop,
	Social,
	DailyGames
}
