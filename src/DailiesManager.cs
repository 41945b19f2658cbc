/*
 * Stamps a daily as played by storing, in its DailiesPlayed slot, the whole number of days elapsed
 * since a fixed start day, in local time.
 */
using UnityEngine;

public class DailiesManager
{
	public static void MarkDailyAsPlayed( eDaily daily )
	{
		var gameData = Archon.Instance.GameData;
		gameData.DailiesPlayed[(int)daily] = (int)( System.DateTime.Now - new System.DateTime( 2017, 1, 1, 0, 0, 0, 0 ) ).TotalDays;
	}
}
