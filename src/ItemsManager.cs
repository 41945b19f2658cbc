/*
 * Keeps a fixed table of twenty items and answers per-city questions about them from
 * Archon.Instance.GameData.CityData. Each city stores an ItemCounts array indexed by item id and
 * an ItemUnlocks bitmask. Init must run before any cost or income query, because it overwrites the
 * zero cost and CPS placeholders with a generated progression. Prices grow geometrically with the
 * number owned. Income is the upgraded base CPS times several multipliers and the owned count, and
 * CalculateCPS sums it over every item.
 */
using UnityEngine;

public class ItemsManager
{
	public class Item
	{
		public string Name;
		public string Description;
		public double BaseCost;
		public double CPS;
		public bool Racket;			

		public Item( string name, bool racket, double cost, double cps, string description )
		{
			Name = name;
			BaseCost = cost;
			CPS = cps;
			Description = description;
			Racket = racket;
		}
	}

	/// <summary>
	/// Array position is the item id used by every other method, including the bit index in
	/// ItemUnlocks, so reordering shifts which stored counts and unlock bits belong to which item.
	/// </summary>
	public static Item[] Items =
	{
		new Item( "Thug", true, 0.0f, 0.0f, "" ),
		new Item( "Hustler", true, 0.0f, 0.0f, "" ),
		new Item( "Cleaner", true, 0.0f, 0.0f, "" ),
		new Item( "Fraudster", true, 0.0f, 0.0f, "" ),
		new Item( "Loan Shark", true, 0.0f, 0.0f, "" ),
		new Item( "Chop Shop", true, 0.0f, 0.0f, "" ),
		new Item( "Dealer", true, 0.0f, 0.0f, "" ),
		new Item( "Lieutenant", false, 0.0f, 0.0f, "" ),
		new Item( "Bent Cop", true, 0.0f, 0.0f, "" ),
		new Item( "Smuggler", true, 0.0f, 0.0f, "" ),
		new Item( "Protection", true, 0.0f, 0.0f, "" ),
		new Item( "Bank Robbery", true, 0.0f, 0.0f, "" ),
		new Item( "Hooky Bar", true, 0.0f, 0.0f, "" ),
		new Item( "Captain", false, 0.0f, 0.0f, "" ),
		new Item( "Race Track", true, 0.0f, 0.0f, "" ),
		new Item( "Underboss", false, 0.0f, 0.0f, "" ),
		new Item( "Weapons Shop", true, 0.0f, 0.0f, "" ),
		new Item( "Casino", true, 0.0f, 0.0f, "" ),
		new Item( "Lab", true, 0.0f, 0.0f, "" ),
		new Item( "Government", true, 0.0f, 0.0f, "" )
	};

	/// <summary>
	/// CPS grows sixfold per item, with ids 1 and 2 reset to 1 and 8, and cost is last_cost times
	/// that CPS apart from the fixed 50 and 500 of ids 1 and 2. Id 0 gets CPS 0.1 and cost 50 × 0.1
	/// = 5. Id 3 gets CPS 48 and cost 50 × 48 = 2400. Id 4 gets CPS 288 and cost 105 × 288 = 30240,
	/// since last_cost grows by 2.1 after each id from 3 on.
	/// </summary>
	public static void Init()
	{
		double cps = 0.1;
		double cps_mult = 6;
		double cost = 0;
		double last_cost = 50;

		for ( int i = 0; i < ItemsManager.Items.Length; i++ )
		{
			if ( i ==  1 )
			{
				cps = 1;
				cost = 50;
			}
			else if ( i == 2 )
			{
				cps = 8;
				cost = 500;
			}
			else
			{
				cost = last_cost * cps;
			}
			ItemsManager.Items[i].CPS = cps;
			ItemsManager.Items[i].BaseCost = System.Math.Ceiling( cost );

			cps *= cps_mult;

			if ( i > 2 )
				last_cost *= 2.1;
		}
	}

	public static Item GetItem( int id )
	{
		return Items[id];
	}

	public static int GetItemCount( int id, int city_id )
	{
		var city = Archon.Instance.GameData.CityData[city_id];
		return city.ItemCounts[id];
	}

	/// <summary>
	/// Compares against the undiscounted BaseCost, not the boss-discounted price from
	/// GetBaseItemCost.
	/// </summary>
	public static bool CanAffordToUnlockItem( int id, int city_id )
	{
		var city = Archon.Instance.GameData.CityData[city_id];
		
		if ( city.TotalCash >= Items[id].BaseCost )
			return true;

		return false;
	}

	/// <summary>
	/// The item id is the bit position in the int ItemUnlocks mask, so ids must stay below 32.
	/// </summary>
	public static bool IsItemUnlocked( int id, int city_id )
	{
		var city = Archon.Instance.GameData.CityData[city_id];

		if ( (city.ItemUnlocks & ( 1 << id ) ) != 0 )
			return true;

		return false;
	}

	public static void UnlockItem( int id, int city_id )
	{
		var city = Archon.Instance.GameData.CityData[city_id];
		city.ItemUnlocks |= ( 1 << id );

		// Ratio 1 takes the fixed path in GainRespect. The UnlockItem gain is 2, so at rank 0 this
		// adds 2 × 0.5 = 1 respect before boss perks and the Capo doubling.
		RanksManager.GainRespect( eRespectType.UnlockItem, city_id, 1.0f );
	}

	public static int GetTotalItemsUnlocked( int city_id )
	{
		var city = Archon.Instance.GameData.CityData[city_id];
		int items = city.ItemUnlocks;
		int count = 0;

		for ( int i = 0; i < ItemsManager.Items.Length; i++ )
		{
			if ( ( items & ( 1 << i ) ) != 0 )
			{
				count++;
			}
		}

		return count;
	}

	public static int GetAllItemsCount( int city_id, int exclude_id = -1 )
	{
		var city = Archon.Instance.GameData.CityData[city_id];
		int count = 0;

		for ( int i = 0; i < ItemsManager.Items.Length; i++ )
		{
			if ( i != exclude_id )
				count += city.ItemCounts[i];
		}

		return count;
	}

	public static int GetAllItemsMinCount( int city_id )
	{
		var city = Archon.Instance.GameData.CityData[city_id];
		int min = city.ItemCounts[0];

		for ( int i = 0; i < ItemsManager.Items.Length; i++ )
		{
			if( city.ItemCounts[i] < min )
				min = city.ItemCounts[i];
		}

		return min;
	}

	public static int GetItemsCountAcrossCities( int id = -1 )
	{
		int count = 0;
		var gameData = Archon.Instance.GameData;

		for ( int city_id = 0; city_id < gameData.CityData.Count; city_id++ )
		{
			if ( id < 0 )
			{
				for ( int item_id = 0; item_id < ItemsManager.Items.Length; item_id++ )
				{
					count += gameData.CityData[city_id].ItemCounts[item_id];
				}
			}
			else
			{
				count += gameData.CityData[city_id].ItemCounts[id];
			}
		}

		return count;
	}

	/// <summary>
	/// The boss discount is a fraction taken off the base cost: a discount of 0.2 leaves 80% of
	/// BaseCost.
	/// </summary>
	public static double GetBaseItemCost( int id, int city_id )
	{
		return Items[id].BaseCost * ( 1.0f - BossManager.GetBossItemDiscount( city_id ) );
	}

	/// <summary>
	/// Each extra unit costs the discounted base times growth^(owned + k), where growth is 1.14
	/// minus 0.002 per id. For id 1 (base 50, no discount, none owned), buying two costs 50 + 50 ×
	/// 1.138 = 106.9. A count of zero or less returns 0.
	/// </summary>
	public static double GetItemCost( int id, int city_id, int count )
	{
		var city = Archon.Instance.GameData.CityData[city_id];
		double cost = 0.0;

		for ( int i = 0; i < count; i++ )
		{
			cost += GetBaseItemCost( id, city_id ) * System.Math.Pow( 1.14 - ((double)id * 0.002), city.ItemCounts[id] + i );
		}

		return cost;
	}

	public static double GetItemCPS( int id, int city_id )
	{
		var city = Archon.Instance.GameData.CityData[city_id];
		return GetItemBaseCPS( id, city_id ) * city.ItemCounts[id];
	}

	/// <summary>
	/// Upgrades act on the table CPS first. The result is then multiplied by the game-wide
	/// multiplier, the city's BCM, the boss cash bonus and the city definition's CPSMultiplier.
	/// </summary>
	public static double GetItemBaseCPS( int id, int city_id )
	{
		var gameData = Archon.Instance.GameData;
		var city = gameData.CityData[city_id];
		double bossMult = BossManager.GetBossCashBonus( city_id );
		return UpgradesManager.ApplyUpgrade( (eItem)id, Items[id].CPS, city_id ) * gameData.GlobalCashMultiplier * city.BCM * bossMult * CityManager.GetCity( city_id ).CPSMultiplier;
	}

	public static double CalculateCPS( int city_id )
	{
		double cps = 0.0;

		for ( int i = 0; i < ItemsManager.Items.Length; i++ )
		{
			cps += GetItemCPS( i, city_id );
		}

		return cps;
	}

	/// <summary>
	/// Reads Upgrades from Archon.ActiveCity rather than from a city passed in, so the result
	/// follows whichever city is active.
	/// </summary>
	public static int GetItemLevel( int id )
	{
		var city = Archon.ActiveCity;

		return city.Upgrades[id];
	}
}
