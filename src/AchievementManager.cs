/*
 * Turns game statistics into an achievement count. Each achievement type up to
 * eAchievementType.Misc is checked against the same five thresholds, and each threshold reached
 * counts as one earned achievement. GetFigure reads each statistic from the saved game data or
 * from the managers that derive it.
 */
using UnityEngine;

public class AchievementManager
{
	/// <summary>
	/// Thresholds shared by every achievement type, so each type is worth Tiers.Length
	/// achievements.
	/// </summary>
	static double[] Tiers = { 1, 10, 100, 1000, 10000 };

	static double GetFigure( eAchievementType type )
	{
		var gameData = Archon.Instance.GameData;

		switch ( type )
		{
		case eAchievementType.TotalCash:		return gameData.LifetimeCash;
		case eAchievementType.CPS:				return ItemsManager.CalculateCPS( gameData.CurrentCity );
		case eAchievementType.LootCollected:	return gameData.LootCollected;
		case eAchievementType.CashSpent:		return gameData.LifetimeCashSpent;
		case eAchievementType.ItemCount:		return ItemsManager.GetAllItemsMinCount( gameData.CurrentCity );
		case eAchievementType.TotalItemCount:	return ItemsManager.GetItemsCountAcrossCities();
		case eAchievementType.UpgradesCount:	return UpgradesManager.GetTotalUpgradesOwned();
		case eAchievementType.Coins:			return gameData.TotalCoins;
		case eAchievementType.Cities:			return CityManager.GetUnlockedCityCount();
		// PlayTime is kept in seconds, so this compares whole and fractional hours against the
		// tiers: 9000 seconds gives 2.5 and reaches only the first tier.
		case eAchievementType.Time:				return gameData.PlayTime / 3600;
		case eAchievementType.Underboss:		return BossManager.GetBossOwnedCount();
		case eAchievementType.UnderbossLevels:	return ItemsManager.GetItemsCountAcrossCities( (int)eItem.Underboss );
		case eAchievementType.BossPerks:		return gameData.TotalPerks;
		case eAchievementType.Ranks:			return gameData.Rank;
		case eAchievementType.Missions:			return MissionsManager.CalculateTotalMissionsComplete();
		case eAchievementType.SpecialMissions:	return MissionsManager.CalculateTotalSpecialMissionsComplete();
		case eAchievementType.Hits:				return gameData.TotalHits;
		}

		return 0;
	}

	public static int GetAchievementsCount()
	{
		// Counts only the types numbered below Misc, which matches the range
		// GetAchievementsEarntCount walks, so earned never exceeds this total.
		return (int)eAchievementType.Misc * Tiers.Length;
	}

	public static int GetAchievementsEarntCount()
	{
		int count = 0;

		// Each type is read once, then compared against every tier: a figure of 250 reaches 1, 10
		// and 100 and adds 3.
		for ( int type = 0; type < (int)eAchievementType.Misc; type++ )
		{
			double figure = GetFigure( (eAchievementType)type );

			foreach ( double tier in Tiers )
			{
				if ( figure >= tier )
					count++;
			}
		}

		return count;
	}
}
