/*
 * Serializable root of the save. It holds the per-city records and the index of the current city,
 * coin and rank progress, lifetime cash and loot totals, powerup timers, per-minigame progress,
 * daily stamps, play time and settings. Its fixed-size collections are sized from enum Max values,
 * or from PowerupsManager, when the object is constructed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameData
{
	public List<CityData> CityData = new List<CityData>();
	public int CurrentCity;

	public int Coins;
	public int TotalCoins;
	public int Rank;
	public float Respect;

	public double LifetimeCash;
	public double LifetimeCashSpent;
	public double LifetimeLootCash;
	public double LifetimeHotLootCash;
	public double MissionsCash;
	public double SpecialMissionsCash;
	public double GlobalCashMultiplier = 1;

	public int LootCollected;
	public int LootLost;
	public int HotLootCollected;
	public int LootChain;
	public int HotLootChain;
	public int CloseCallsCollected;
	public int CounterfeitCollected;
	public int TotalHits;
	public int TotalPerks;
	public int PowerupsUsed;
	public int BoostsUsed;
	public int MinigamesPlayed;

	/// <summary>
	/// One timer per powerup, sized by PowerupsManager.GetMaxPowerups when the object is
	/// constructed.
	/// </summary>
	public float[] PowerupTimers = new float[PowerupsManager.GetMaxPowerups()];
	/// <summary>
	/// Each list starts with one zero per eMinigame value below Max, so minigame ids index them
	/// directly. Crossy reads MiniMission for mission play and MiniCurrent for practice.
	/// </summary>
	public List<int> MiniMission = new List<int>(new int[(int)eMinigame.Max]);
	public List<int> MiniCurrent = new List<int>(new int[(int)eMinigame.Max]);
	/// <summary>
	/// Crossy raises an entry here whenever the current progress for that minigame exceeds it.
	/// </summary>
	public List<int> MiniBest = new List<int>(new int[(int)eMinigame.Max]);
	/// <summary>
	/// Each slot holds the day number written by DailiesManager when that daily was last played.
	/// </summary>
	public int[] DailiesPlayed = new int[(int)eDaily.Max];

	public double PlayTime;
	public int TutorialStages;
	public int LastGift;

	public bool AudioOn = true;
	public bool MusicOn = true;
	public bool HiNotes = true;
	public bool LoNotes = true;
	public bool PowerSaving;
	public bool BackgroundAnims = true;
}
