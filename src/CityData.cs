/*
 * Serializable save record for one city. It holds its cash totals and a multiplier, per-item
 * counts and upgrades, boss and manager fields, the current mission, and loot counters.
 */
using System;
using UnityEngine;

[Serializable]
public class CityData
{
	public double Cash;
	public double TotalCash;
	public double SpentCash;
	public double BCM = 1;

	/// <summary>
	/// Both arrays have one slot per eItem value below Max, so an eItem cast to int indexes them
	/// directly.
	/// </summary>
	public int[] ItemCounts = new int[(int)eItem.Max];
	public int[] Upgrades = new int[(int)eItem.Max];
	public int ItemUnlocks;

	public int BossLevel;
	public int BossPerks;
	public string ManagerID = string.Empty;
	public string ManagerUrl = string.Empty;

	public int CurrentMission = -1;
	public byte MissionType;
	public double MissionStart;
	public double MissionTarget;

	public int LootCollected;
	public int HotLootCollected;
	public int CounterfeitCollected;
	public int LootChain;
	public int HotLootChain;
	public int CloseCallsCollected;
	public double LifetimeLootCash;
	public double LifetimeHotLootCash;
}
