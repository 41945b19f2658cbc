/*
 * Defines the rank ladder, the respect each event grants, and which boss perks and minigames each
 * rank opens. GainRespect scales an event's respect by rank, boss perks and Capo loot, then adds
 * it to GameData.Respect. When the next rank's cost is reached, it spends that respect, raises
 * GameData.Rank, saves, and hands out the rank's coin reward and dialogs. The unlock queries scan
 * RanksUnlocks, whose array index is the rank.
 */
using UnityEngine;

public class RanksManager 
{
	public class RankUnlocks
	{
		public int BossPerkUnlocks;
		public int MiniUnlocks;

		public RankUnlocks( int boss_perks, int minis ) 
		{
			BossPerkUnlocks = boss_perks;
			MiniUnlocks	= minis;
		}
	}

	public class Rank
	{
		public eRankType 		RankType;
		public string 			Name;
		public int 				Cost;
		public string			Description;
		public int				UnlockReward;

		public Rank( eRankType rank_type, string name, int cost, int reward, string description )
		{
			RankType = rank_type;
			Name = name;
			Cost = cost;
			Description = description;
			UnlockReward = reward;
		}		
	}

	public class RespectGain 
	{
		public eRespectType RespectType;
		public float 		Min;
		public float 		Max;

		public RespectGain( eRespectType respect_type, float min, float max )
		{
			RespectType = respect_type;
			Min = min;
			Max = max;
		}
	}

	// Each value holds an inclusive range: first id in the low byte, last id in the next byte.
	static RankUnlocks[] RanksUnlocks =
	{
		new RankUnlocks( 0 | ( 1 << 8 ), 0 | ( 1 << 8 ) ),
		new RankUnlocks( 2 | ( 4 << 8 ), 2 | ( 3 << 8 ) ),
		new RankUnlocks( 5 | ( 7 << 8 ), 4 | ( 5 << 8 ) ),
		new RankUnlocks( 8 | ( 9 << 8 ), 6 | ( 6 << 8 ) ),
		new RankUnlocks( 10 | ( 11 << 8 ), 7 | ( 7 << 8 ) ),
		new RankUnlocks( 12 | ( 13 << 8 ), 8 | ( 8 << 8 ) ),
		new RankUnlocks( 14 | ( 15 << 8 ), 9 | ( 9 << 8 ) ),
		new RankUnlocks( 0, 10 | ( 11 << 8 ) ),
		new RankUnlocks( 0, 12 | ( 12 << 8 ) ),
		new RankUnlocks( 0, 13 | ( 15 << 8 ) )
	};

	/// <summary>
	/// Index equals rank. Cost is the respect needed to move up into that rank, so Punk's 0 is
	/// never charged. UnlockReward is the coins granted on reaching the rank.
	/// </summary>
	static Rank[] Ranks = 
	{		
		new Rank( eRankType.Punk,		"Punk",			0,			0,			"A low level piece of shit." ),
		new Rank( eRankType.Grunt,		"Grunt",		100,		5,			"Unlocks simple upgrades." ),
		new Rank( eRankType.Soldier,	"Soldier",		250,		10,			"More upgrades and equipment!" ),
		new Rank( eRankType.Gangster,	"Gangster",		500,		10,			"All the toys!" ),
		new Rank( eRankType.WiseGuy,	"Wise Guy",		1000,		10,			"Unlocks cool adventures!" ),
		new Rank( eRankType.Lieutenant,	"Lieutenant",	2000,		10,			"Yep, some more stuff unlocks..." ),
		new Rank( eRankType.Captain,	"Captain",		4000,		15,			"You are good at this, you get more and more stuff!" ),
		new Rank( eRankType.Underboss,	"Underboss",	10000,		30,			"A slush fund will give you all the cash you need!" ),
		new Rank( eRankType.Boss,		"Boss",			30000,		50,			"Step aside idiot, I'm taking this place over!" ),
		new Rank( eRankType.Godfather,	"Godfather",	60000,		100,		"All power is yours." )
	};
		
	/// <summary>
	/// Indexed by casting eRespectType to int, so the order must match that enum. Min and Max bound
	/// the gain before rank scaling.
	/// </summary>
	static RespectGain[] RespectGains = 
	{
		new RespectGain( eRespectType.DailyLogin,		2.0f,		2.0f ),
		new RespectGain( eRespectType.FacebookConnect,	10.0f,		10.0f ),
		new RespectGain( eRespectType.Mission,			5.0f,		20.0f ),
		new RespectGain( eRespectType.UnlockCity,		10.0f,		10.0f ),
		new RespectGain( eRespectType.UnlockItem,		2.0f,		2.0f ),
		new RespectGain( eRespectType.Achievement,		0.5f,		0.5f ),
		new RespectGain( eRespectType.Package,			0.5f,		1.0f ),
		new RespectGain( eRespectType.Bribe,			50.0f,		50.0f ),
		new RespectGain( eRespectType.IAP,				10.0f,		10.0f ),
		new RespectGain( eRespectType.WatchAd,			5.0f,		5.0f ),
		new RespectGain( eRespectType.Launder,			1.0f,		1.0f )
	};

    private static GameResources _GameResources = null;
    private static GameController _GameController = null;
    private static GameResources GameResources
    {
        get
        {
            if (_GameResources == null)
            {
                _GameResources = Camera.main.GetComponent<GameResources>();
            }

            return _GameResources;
        }
    }

    private static GameController GameController
    {
        get
        {
            if (_GameController == null)
            {
                _GameController = Camera.main.GetComponent<GameController>();
            }

            return _GameController;
        }
    }

    public static void Init()
	{
	}
	
	public static Rank GetRank( int rank )
	{
		return Ranks[rank];
	}

	public static Rank GetCurrentRank() 
	{
		var gameData = Archon.Instance.GameData;
		return Ranks[gameData.Rank];
	}

	public static int GetRankCount()
	{
		return Ranks.Length;
	}

	/// <summary>
	/// Returns true only when this call raised the rank.
	/// </summary>
	public static bool GainRespect( eRespectType gain, int city_id, float ratio ) 
	{
		var gameData = Archon.Instance.GameData;

		if ( gameData.Rank >= GetRankCount() )
			return false;

		var respect = RespectGains[(int)gain];
		float amount = 0;
        // Respect scales with rank: mod is 0.5 at Punk, 1.0 at Grunt and 5.0 at Godfather.
        float mod = (gameData.Rank + 1) * 0.5f;

		// A ratio below -100 is a raw amount offset by 100 and then scaled, so -110 gives -10 ×
		// mod, a loss.
		if ( ratio < -100.0f )
		{
			amount = (ratio + 100.0f) * mod;
		}
		else if ( ratio < 0 )
		{
			// A ratio in [-100, 0) picks a random value from Min up to Min + (Max − Min) ×
			// |ratio|. A ratio of -1 gives a uniform pick between Min and Max.
			amount = (respect.Min + ( respect.Max - respect.Min ) * UnityEngine.Random.Range( 0.0f, -ratio ) ) * mod;
		}
		else
		{
			// A ratio of zero or more gives Max × ratio × mod. A Mission with ratio 0.5 at Soldier
			// (rank 2, mod 1.5) yields 20 × 0.5 × 1.5 = 15.
			amount = ( respect.Min + ( respect.Max - respect.Min ) ) * ratio * mod;
		}

		amount = BossManager.ApplyBossPerks( gain, city_id, amount );

        // Capo loot doubles gains only, never losses.
        if (amount > 0 && GameController.GameGrid.ContainsAsManyAs(eLootType.Capo, 1))
            amount *= 2.0f;

		gameData.Respect += amount;
		// Clamped so losses larger than the balance stop at zero.
		if ( gameData.Respect < 0 )
			gameData.Respect = 0;

		GameController.RefreshRespectUI();

		// At most one rank is gained per call, and respect above the cost carries over. A Punk
		// reaching 130 respect becomes Grunt with 30 left.
		if ( gameData.Rank < (int)eRankType.Godfather ) 
		{
			float cost = Ranks[gameData.Rank+1].Cost;

			if ( gameData.Respect >= cost ) 
			{
				gameData.Respect -= cost;
				gameData.Rank++;
				Archon.Instance.SaveGame();
				AwardRankUpRewards( (eRankType)gameData.Rank );

				GameController.RefreshAllUI();
				GameController.ShowRankedUpDialog();

				return true;
			}
		}

		return false;
	}

	public static RankUnlocks GetUnlocks( int rank )
	{
		return RanksUnlocks[rank];
	}

	/// <summary>
	/// Returns the first rank whose perk range holds the id: perk 6 falls in 5..7, so rank 2. An id
	/// in no range returns 0.
	/// </summary>
	public static int GetBossPerkUnlockRank( int boss_perk )
	{
		int idx = 0;

		foreach ( var unlocks in RanksUnlocks )
		{
			int p1 = unlocks.BossPerkUnlocks & 255;
			int p2 = unlocks.BossPerkUnlocks >> 8;

			if ( boss_perk >= p1 && boss_perk <= p2 )
				return idx;

			idx++;
		}

		return 0;
	}

	/// <summary>
	/// True once current_rank reaches an entry whose range holds the perk, so perk 3 needs rank 1
	/// or higher.
	/// </summary>
	public static bool IsBossPerkUnlocked( int current_rank, int boss_perk )
	{
		int idx = 0;

		foreach ( var unlocks in RanksUnlocks )
		{
			int p1 = unlocks.BossPerkUnlocks & 255;
			int p2 = unlocks.BossPerkUnlocks >> 8;

			if ( boss_perk >= p1 && boss_perk <= p2 && current_rank >= idx )
				return true;

			idx++;
		}

		return false;
	}

	/// <summary>
	/// Same test over MiniUnlocks: minigame 11 lies in 10..11 of entry 7, so it opens at rank 7,
	/// Underboss.
	/// </summary>
	public static bool IsMinigameUnlocked( int current_rank, int minigame_id )
	{
		int idx = 0;

		foreach ( var unlocks in RanksUnlocks )
		{
			int p1 = unlocks.MiniUnlocks & 255;
			int p2 = unlocks.MiniUnlocks >> 8;

			if ( minigame_id >= p1 && minigame_id <= p2 && current_rank >= idx )
				return true;

			idx++;
		}

		return false;
	}

	public static eRankType GetMinigameUnlockRank( int minigame_id )
	{
		int idx = 0;

		foreach ( var unlocks in RanksUnlocks )
		{
			int p1 = unlocks.MiniUnlocks & 255;
			int p2 = unlocks.MiniUnlocks >> 8;

			if ( minigame_id >= p1 && minigame_id <= p2 )
				return (eRankType)idx;

			idx++;
		}

		return eRankType.Punk;
	}

    /// <summary>
    /// Reward coins are doubled when Archon.WebOnly is set, so reaching Boss gives 100 instead of
    /// 50. The reward is added to both Coins and TotalCoins.
    /// </summary>
    public static void AwardRankUpRewards( eRankType rank )
    {
        var gameData = Archon.Instance.GameData;

        int reward = Ranks[(int)rank].UnlockReward;
        if (Archon.WebOnly)
            reward *= 2;

        gameData.Coins += reward;
        gameData.TotalCoins += reward;
        GameController.RefreshAllUI();

		switch ( rank ) 
		{
        case eRankType.Grunt:		            
			break;
		case eRankType.Soldier:		            
			break;
		case eRankType.Gangster:	            
			break;
		case eRankType.WiseGuy:		            
			break;
		case eRankType.Lieutenant:	            
			break;
		case eRankType.Captain:		            
			break;
		case eRankType.Underboss:	            
			break;
		case eRankType.Boss:		            
			break;
		case eRankType.Godfather:	            
			break;
		}

        GameController.ShowRankRewards();
	}
}
