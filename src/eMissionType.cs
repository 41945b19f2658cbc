/*
 * Eight mission goal kinds numbered 0 to 7; Max equals 8, their count.
 */
using UnityEngine;

public enum eMissionType : int
{
	LootCount,
	HotLootCount,
	CounterfeitCount,
	LootChainCount,
	HotLootChainCount,
	HotLoot0Count,
	LootEarnings,
	HotLootEarnings,
	Max
}
