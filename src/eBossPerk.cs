/*
 * Names sixteen boss perks as int values, PocketCop 0 through GoingLegit 15.
 */
using UnityEngine;

public enum eBossPerk : int
{
	PocketCop,
	MollEffect,
	GoodSuit,
	Overtime,
	GreatHat,
	Pistol,
	SpotCheck,
	TommyGun,
	FancyShoes,
	Lookout,
	SqueakyClean,
	Wheels,
	ArtOfBlagging,
	Insurance,
	Intimidation,
	GoingLegit
}
