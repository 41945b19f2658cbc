/*
 * Static lookup over a fixed table of cities, which has one entry, plus shortcuts into the saved
 * game: the number of saved cities, the active city's cash, and a city's Underboss item count.
 */
using UnityEngine;

public class CityManager
{
	public class City
	{
		public string Name;
		public double CPSMultiplier;

		public City( string name, double cps_multiplier )
		{
			Name = name;
			CPSMultiplier = cps_multiplier;
		}
	}

	public static City[] Cities =
	{
		new City( "New York", 1.0 )
	};

	public static City GetCity( int id )
	{
		return Cities[id];
	}

	public static int GetCityCount()
	{
		return Cities.Length;
	}

	public static int GetUnlockedCityCount()
	{
		return Archon.Instance.GameData.CityData.Count;
	}

	public static double GetCash()
	{
		return Archon.ActiveCity.Cash;
	}

	public static int GetUnderBossLevel( int city_id )
	{
		// city_id indexes the saved CityData list, not the Cities table, so it must be below
		// GetUnlockedCityCount.
		return Archon.Instance.GameData.CityData[city_id].ItemCounts[(int)eItem.Underboss];
	}
}
