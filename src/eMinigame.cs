/*
 * Ten minigames numbered 0 to 9; Invalid is -1 and Max is 10.
 */
using UnityEngine;

public enum eMinigame : int
{
	Invalid = -1,
	Catchy = 0,
	Matchy,
	Potty,
	Crossy,
	Racey,
	Flappy,
	Shooty,
	Bricky,
	Bomby,
	Stacky,
	Max
}
