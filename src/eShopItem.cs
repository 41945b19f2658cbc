/*
 * Eight shop entries numbered 0 to 7, so Coins3 is 4; Max is 8.
 */
using UnityEngine;

public enum eShopItem : int
{
	Coins1,
	Coins2,
	ExtraCookies,
	ExtraCookies2,
	Coins3,
	Coins4,
	Coins5,
	DoubleCookies,
	Max
}
