/*
 * Stores per-item upgrade settings indexed by the integer value of eItem, and applies a city's
 * owned upgrade levels to a production rate. ApplyUpgrade reads the level from
 * Archon.Instance.GameData, applies boss perks first, then scales by the item's Multiplier raised
 * to that level.
 */
using UnityEngine;

public class UpgradesManager
{
	public class Upgrade
	{
		public int Maximum;
		public int Frequency;
		public float Multiplier;

		public Upgrade(int max, int frequency, float multiplier)
		{
			Maximum = max;
			Frequency = frequency;
			Multiplier = multiplier;
		}
	}

	/// <summary>
	/// Twenty entries with identical settings, looked up by casting an eItem to int.
	/// </summary>
	public static Upgrade[] Upgrades = new Upgrade[]
	{
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
		new Upgrade(100, 20, 2),
	};

	public static Upgrade GetUpgrade(eItem item)
	{
		return Upgrades[(int)item];
	}

	public static double ApplyUpgrade(eItem item, double cps, int city_id)
	{
		CityData data = Archon.Instance.GameData.CityData[city_id];
		int upgrade_level = data.Upgrades[(int)item];
		cps = BossManager.ApplyBossPerks(item, cps, city_id);
		// With a Multiplier of 2 and level 3, cps is multiplied by 8, and level 0 leaves it
		// unchanged.
		cps *= System.Math.Pow(Upgrades[(int)item].Multiplier, upgrade_level);
		return cps;
	}

	public static int GetTotalUpgradesOwned()
	{
		int value = 0;
		GameData data = Archon.Instance.GameData;
		// Sums the levels of every item below eItem.Max across all cities.
		for(int a = 0; a < data.CityData.Count; ++a)
		{
			for(int i = 0; i < (int)eItem.Max; ++i)
			{
				value += data.CityData[a].Upgrades[i];
			}
		}
		return value;
	}

	public static int GetUpgradeLevel(int id, int city_id)
	{
		CityData data = Archon.Instance.GameData.CityData[city_id];
		return data.Upgrades[id];
	}
}
