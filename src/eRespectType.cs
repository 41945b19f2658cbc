/*
 * Eleven respect kinds as int values, DailyLogin 0 through Launder 10.
 */
using UnityEngine;

public enum eRespectType : int
{
	DailyLogin,
	FacebookConnect,
	Mission,
	UnlockCity,
	UnlockItem,
	Package,
	Bribe,
	Achievement,
	IAP,
	WatchAd,
	Launder
}
