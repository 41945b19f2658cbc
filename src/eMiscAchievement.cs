/*
 * Eight miscellaneous achievement kinds as int values, Rated 0 through Math 7.
 */
using UnityEngine;

public enum eMiscAchievement : int
{
	Rated,
	FortuneCard,
	HiLoCard,
	Bandit,
	Memory,
	Munch,
	Pole,
	Math
}
