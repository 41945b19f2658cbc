/*
 * Static table of minigame names and descriptions indexed by eMinigame. It also has entry points
 * that load a minigame's scene, named after the enum value, either as a paid mission or as free
 * practice, and a reward helper. Mission start sets Archon.Instance.CurrentMinigame, which a
 * minigame scene reads to pick mission progress over practice progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MinigamesManager
{
	public class Minigame
	{
		public string Name;
		public string Description;

		public Minigame( string name, string description )
		{
			Name = name;
			Description = description;
		}
	}

	/// <summary>
	/// Coins charged for each mission start.
	/// </summary>
	static int MISSION_COST = 5;

	/// <summary>
	/// The order must follow eMinigame, since GetMinigame casts the enum value straight to an index
	/// here.
	/// </summary>
	public static Minigame[] Minigames =
	{
		new Minigame( "Catchy", "Catch the falling loot before it hits the ground." ),
		new Minigame( "Matchy", "Open the doors two at a time and match all eight pairs of bombs before the time runs out." ),
		new Minigame( "Potty", "Sink the loot into the pots." ),
		new Minigame( "Crossy", "Leap across the roads and the river. Ride the logs, dodge the cars, and don't get swept off the screen." ),
		new Minigame( "Racey", "Race the getaway car through the traffic." ),
		new Minigame( "Flappy", "Fly the bird through the gaps." ),
		new Minigame( "Shooty", "Move with the arrow keys and shoot down every invader before they land. Dodge their bombs." ),
		new Minigame( "Bricky", "Smash all the bricks with the ball." ),
		new Minigame( "Bomby", "Tap to fire missiles and destroy every falling bomb before one lands." ),
		new Minigame( "Stacky", "Tap to drop each block onto the stack. Miss the stack and it's over." )
	};

	public static Minigame GetMinigame( eMinigame minigame )
	{
		return Minigames[(int)minigame];
	}

	public static int GetMinigamesCount()
	{
		return Minigames.Length;
	}

	public static void StartMinigameMission( eMinigame minigame )
	{
		var gameData = Archon.Instance.GameData;

		// Returns without charging if the rank hasn't unlocked the minigame, coins are below
		// MISSION_COST, or no scene with the enum's name can be loaded.
		if ( !RanksManager.IsMinigameUnlocked( gameData.Rank, (int)minigame ) || gameData.Coins < MISSION_COST || !Application.CanStreamedLevelBeLoaded( minigame.ToString() ) )
			return;

		// The charge, the play count and the mission flag are saved before the scene loads.
		gameData.Coins -= MISSION_COST;
		gameData.MinigamesPlayed++;
		Archon.Instance.CurrentMinigame = minigame;
		Archon.Instance.SaveGame();

		SceneManager.LoadScene( minigame.ToString() );
	}

	public static void StartMinigamePractice( eMinigame minigame )
	{
		// Practice sets CurrentMinigame to Invalid, so the scene reads practice progress, and
		// nothing is charged.
		Archon.Instance.CurrentMinigame = eMinigame.Invalid;

		SceneManager.LoadScene( minigame.ToString() );
	}

	/// <summary>
	/// Values a round at 60 seconds of play per level, so level 3 gives 180. The cash from
	/// GameController.AddCash(-1, seconds, 0) goes into SpecialMissionsCash, but the method returns
	/// the seconds, not the cash.
	/// </summary>
	public static float CalculateCashReward( eMinigame minigame, float level )
	{
		float seconds = 60 * level;
		double cash = GameController.AddCash( -1, seconds, 0 );
		Archon.Instance.GameData.SpecialMissionsCash += cash;

		return seconds;
	}
}
