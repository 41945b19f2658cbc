/*
 * Dialog identifiers; MINIGAME, value zero, is the only one.
 */
using UnityEngine;

public enum eDialog : int
{
	MINIGAME
}
