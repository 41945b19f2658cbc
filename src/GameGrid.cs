/*
 * Holds a list of loot types; ContainsAsManyAs reports whether at least count entries match a
 * type, so a count of zero or less is always true.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameGrid
{
	public List<eLootType> Loot = new List<eLootType>();

	public bool ContainsAsManyAs( eLootType type, int count )
	{
		int found = 0;
		foreach ( eLootType loot in Loot )
		{
			if ( loot == type )
				found++;
		}
		return found >= count;
	}
}
