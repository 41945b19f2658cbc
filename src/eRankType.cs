/*
 * Ten ranks numbered in declaration order, Punk 0 through Godfather 9.
 */
using UnityEngine;

public enum eRankType : int
{
	Punk = 0,
	Grunt,
	Soldier,
	Gangster,
	WiseGuy,
	Lieutenant,
	Captain,
	Underboss, 
	Boss,
	Godfather 
}
