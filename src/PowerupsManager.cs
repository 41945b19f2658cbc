/*
 * Keeps the fixed powerup list and their countdowns, stored in seconds in GameData.PowerupTimers
 * under the same indices. A powerup starts through PurchasePowerup, which spends Coins and saves,
 * or through AwardPowerup, which is free. UpdateTimers counts running timers down. The two
 * Calculate methods turn every timer above zero into cash or time multipliers, using Speed as each
 * powerup's factor.
 */
using UnityEngine;

public class PowerupsManager
{
	public class Powerup
	{
		public string Name;
		public string Description;
		public int Cost;
		public int Duration;
		public int Speed;

		public Powerup( string name, int duration, int speed, string description, int cost )
		{
			Name = name;
			Description = description;
			Cost = cost;
			Duration = duration;
			Speed = speed;
		}
	}

	/// <summary>
	/// Indices must line up with ePowerupID, because the multiplier loops select entries by its
	/// DameTime..BigPeepers and FastForward..BigTime ranges. Duration is in seconds, so 60 * 60 *
	/// 24 is one day.
	/// </summary>
	public static Powerup[] Powerups =
	{
		new Powerup( "Dame Time", 3600, 2, "All cash generation increased by 2x for 60 minutes. Does not count down whilst away from game.", 50 ),
		new Powerup( "Quick Cops", 3600, 10, "All cash generation increased by 10x for 60 minutes. Does not count down whilst away from game.", 250 ),
		new Powerup( "Big Peepers", 60 * 60 * 24, 50, "All cash generation increased by 50x for 1 day. Does not count down whilst away from game.", 5000 ),

		new Powerup( "Fast Forward", 60, 5, "Speed up time 5x for 60 seconds. Does not count down whilst away from game.", 20 ),
		new Powerup( "House Work", 120, 10, "Speed up time 10x for 120 seconds. Does not count down whilst away from game.", 80 ),
		new Powerup( "Off The Clock", 60 * 60 * 1, 5, "Speed up time 5x for 60 minutes. Does not count down whilst away from game.", 300 ),
		new Powerup( "Silk Hat", 60 * 60 * 2, 10, "Speed up time 10x for 120 minutes. Does not count down whilst away from game.", 800 ),
		new Powerup( "Sweetheart", 60 * 60 * 24, 5, "Speed up time 5x for 24 hours. Does not count down whilst away from game.", 3000 ),
		new Powerup( "Godmother", 60 * 60 * 24, 10, "Speed up time 10x for 24 hours. Does not count down whilst away from game.", 5000 ),
		new Powerup( "Big Time", 60 * 60 * 24, 50, "Speed up time 50x for 24 hours. Does not count down whilst away from game.", 10000 )
	};

	public static Powerup GetPowerup( int id )
	{
		return Powerups[id];
	}

	public static int GetMaxPowerups()
	{
		return Powerups.Length;
	}

    public static float GetPowerupCost( int id )
    {
        return Powerups[id].Cost;
    }

    public static bool PurchasePowerup( int id )
	{
		var gameData = Archon.Instance.GameData;

		if ( Powerups[id].Cost <= gameData.Coins )
		{
			gameData.Coins -= Powerups[id].Cost;
			// The timer is reset to the full duration, not extended: buying Dame Time with 600
			// seconds left sets it to 3600, not 4200.
			gameData.PowerupTimers[id] = Powerups[id].Duration;
			gameData.PowerupsUsed += 1;
			Archon.Instance.SaveGame();

			Debug.Log("Purchased power up " + id + " duration is " + gameData.PowerupTimers[id] );
            AudioManager.Instance.PlaySound(AudioManager.SFX_POWERUP_GOOD);

			return true;
		}

		return false;
	}

	public static void AwardPowerup( int id )
	{
		var gameData = Archon.Instance.GameData;

		// Unlike a purchase, this takes no coins and does not call SaveGame.
		gameData.PowerupTimers[id] = Powerups[id].Duration;
		gameData.PowerupsUsed += 1;

        AudioManager.Instance.PlaySound(AudioManager.SFX_POWERUP_GOOD);
    }

	public static void UpdateTimers( float dt )
	{
		var gameData = Archon.Instance.GameData;
		int len = Powerups.Length;

		for ( int i = 0; i < len; i++ )
		{
			// Only running timers are touched, and overshoot is clamped so an expired timer reads
			// exactly 0.
			if ( gameData.PowerupTimers[i] > 0 )
			{
				gameData.PowerupTimers[i] -= dt;
				if ( gameData.PowerupTimers[i] <= 0 )
				{
					gameData.PowerupTimers[i] = 0;
				}
			}
		}
	}

	/// <summary>
	/// Active speedups multiply together: Fast Forward and House Work together give 5 × 10 = 50.
	/// With none active the result is 1.
	/// </summary>
	public static float CalculateTimeMultiplier()
	{
		var gameData = Archon.Instance.GameData;
		float multiplier = 1.0f;

		for ( int i = (int)ePowerupID.FastForward; i <= (int)ePowerupID.BigTime; i++ )
		{
			if ( gameData.PowerupTimers[i] > 0)
				multiplier *= Powerups[i].Speed;
		}

		return multiplier;
	}

	/// <summary>
	/// Cash boosts stack the same way: Dame Time and Quick Cops together give 2 × 10 = 20.
	/// </summary>
	public static float CalculateCashMultiplier()
	{
		var gameData = Archon.Instance.GameData;
		float multiplier = 1.0f;

		for ( int i = (int)ePowerupID.DameTime; i <= (int)ePowerupID.BigPeepers; i++ )
		{
			if ( gameData.PowerupTimers[i] > 0 )
				multiplier *= Powerups[i].Speed;
		}

		return multiplier;
	}
}
