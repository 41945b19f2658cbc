/*
 * Defines the sixteen boss perks and applies the ones a city owns. Ownership is one bit per perk
 * in each city's BossPerks mask, and a perk unlocks only when the one before it is owned and the
 * player's rank allows it. Combine folds the value of every owned perk with a matching effect and
 * item into a starting value, adding discounts and multiplying the rest.
 */
using UnityEngine;

public class BossManager
{
	public enum eEffect : int
	{
		ItemCash,
		Cash,
		Discount,
		Respect
	}

	public class BossPerk
	{
		public string Name;
		public string Description;
		public int Cost;
		public eEffect Effect;
		public eItem Item;
		public double Value;

		public BossPerk( string name, int cost, eEffect effect, eItem item, double value, string description )
		{
			Name = name;
			Cost = cost;
			Effect = effect;
			Item = item;
			Value = value;
			Description = description;
		}
	}

	/// <summary>
	/// Perks are looked up by eBossPerk number, so this order must match that enum.
	/// </summary>
	public static BossPerk[] BossPerks =
	{
		new BossPerk( "Pocket Cop",			10,		eEffect.ItemCash,	eItem.BentCop,		2.0,	"Your bent cops earn twice the cash." ),
		new BossPerk( "Moll Effect",		20,		eEffect.Respect,	eItem.Invalid,		1.25,	"A moll on your arm earns you 25% more respect." ),
		new BossPerk( "Good Suit",			30,		eEffect.Discount,	eItem.Invalid,		0.05,	"Dress for business: rackets cost 5% less." ),
		new BossPerk( "Overtime",			40,		eEffect.Cash,		eItem.Invalid,		1.1,	"Everyone works late: all cash up 10%." ),
		new BossPerk( "Great Hat",			50,		eEffect.Respect,	eItem.Invalid,		1.25,	"A great hat earns you 25% more respect." ),
		new BossPerk( "Pistol",				60,		eEffect.ItemCash,	eItem.Thug,			2.0,	"Armed thugs earn twice the cash." ),
		new BossPerk( "Spot Check",			70,		eEffect.ItemCash,	eItem.Dealer,		2.0,	"Dealers kept in line earn twice the cash." ),
		new BossPerk( "Tommy Gun",			80,		eEffect.ItemCash,	eItem.Protection,	2.0,	"Protection rackets earn twice the cash." ),
		new BossPerk( "Fancy Shoes",		90,		eEffect.Discount,	eItem.Invalid,		0.05,	"Walk in style: rackets cost another 5% less." ),
		new BossPerk( "Lookout",			100,	eEffect.ItemCash,	eItem.Smuggler,		2.0,	"Smugglers with a lookout earn twice the cash." ),
		new BossPerk( "Squeaky Clean",		110,	eEffect.ItemCash,	eItem.Cleaner,		2.0,	"Cleaners earn twice the cash." ),
		new BossPerk( "Wheels",				120,	eEffect.ItemCash,	eItem.ChopShop,		2.0,	"Chop shops earn twice the cash." ),
		new BossPerk( "Art Of Blagging",	130,	eEffect.ItemCash,	eItem.Hustler,		2.0,	"Hustlers earn twice the cash." ),
		new BossPerk( "Insurance",			140,	eEffect.Discount,	eItem.Invalid,		0.1,	"Rackets cost another 10% less." ),
		new BossPerk( "Intimidation",		150,	eEffect.ItemCash,	eItem.LoanShark,	2.0,	"Loan sharks earn twice the cash." ),
		new BossPerk( "Going Legit",		160,	eEffect.Cash,		eItem.Invalid,		1.5,	"Clean money: all cash up 50%." )
	};

	public static BossPerk GetBossPerk( eBossPerk id )
	{
		return BossPerks[(int)id];
	}

	public static bool IsBossPerkOwned( eBossPerk id, int city_id )
	{
		// Perk n is bit n of the city's mask; an int mask holds at most 32 perks.
		return ( Archon.Instance.GameData.CityData[city_id].BossPerks & ( 1 << (int)id ) ) != 0;
	}

	public static void OwnPerk( eBossPerk id, int city_id )
	{
		var gameData = Archon.Instance.GameData;
		// Setting the bit again changes nothing, but TotalPerks still goes up on every call.
		gameData.CityData[city_id].BossPerks |= ( 1 << (int)id );
		gameData.TotalPerks++;
	}

	public static bool IsBossPerkUnlocked( eBossPerk id, int city_id )
	{
		// Perks form a chain: each needs the one before it owned, and PocketCop, the first, needs
		// none.
		if ( id != eBossPerk.PocketCop && !IsBossPerkOwned( id - 1, city_id ) )
			return false;

		return RanksManager.IsBossPerkUnlocked( Archon.Instance.GameData.Rank, (int)id );
	}

	public static int GetTotalBossPerksOwned( int city_id )
	{
		int count = 0;
		for ( int i = 0; i < BossPerks.Length; i++ )
		{
			if ( IsBossPerkOwned( (eBossPerk)i, city_id ) )
				count++;
		}
		return count;
	}

	public static int GetBossOwnedCount()
	{
		int count = 0;
		for ( int i = 0; i < Archon.Instance.GameData.CityData.Count; i++ )
		{
			// A city counts as having a boss once its underboss level is above 0.
			if ( CityManager.GetUnderBossLevel( i ) > 0 )
				count++;
		}
		return count;
	}

	private static double Combine( eEffect effect, eItem item, int city_id, double value )
	{
		for ( int i = 0; i < BossPerks.Length; i++ )
		{
			BossPerk perk = BossPerks[i];
			// The item must match exactly, so global perks with eItem.Invalid apply only to the
			// global calls below, and item perks only to their own item.
			if ( perk.Effect == effect && perk.Item == item && IsBossPerkOwned( (eBossPerk)i, city_id ) )
			{
				// Discounts add up: all three owned give 0.05 + 0.05 + 0.1 = 0.2.
				if ( effect == eEffect.Discount )
					value += perk.Value;
				else
					value *= perk.Value;
			}
		}
		return value;
	}

	public static float GetBossItemDiscount( int city_id )
	{
		return (float)Combine( eEffect.Discount, eItem.Invalid, city_id, 0.0 );
	}

	public static double GetBossCashBonus( int city_id )
	{
		return Combine( eEffect.Cash, eItem.Invalid, city_id, 1.0 );
	}

	public static float ApplyBossPerks( eRespectType type, int city_id, float amount )
	{
		// Zero or negative amounts are returned unchanged; with both respect perks owned, 100
		// respect becomes 156.25.
		if ( amount <= 0 )
			return amount;

		return (float)Combine( eEffect.Respect, eItem.Invalid, city_id, amount );
	}

	public static double ApplyBossPerks( eItem item, double cps, int city_id )
	{
		// Only the perk tied to this item applies; with Pocket Cop owned, 100 CPS from bent cops
		// becomes 200.
		return Combine( eEffect.ItemCash, item, city_id, cps );
	}
}
