/*
 * Plays the minigames scene and each minigame through Host input and frames, then reads the
 * game-over dialog, Data and the scene objects. Helpers open the scene, start a minigame as a
 * mission or as practice and dismiss its intro dialog. Other helpers send key presses, taps and
 * swipes that each hold for one frame before the game runs on. Tests move cars, logs, bombs,
 * droppers and aliens by hand to force a hit or a miss instead of waiting for one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The minigames scene, the minigame dialogs, the five minigames and the achievements count.
public class MinigamesTests : GameTest
{
	/// <summary>
	/// Rows follow eMinigame order, numbered from 1.
	/// </summary>
	static string Row(eMinigame minigame) { return "Canvas/MinigamesPanel/Content/Minigame(Clone)#" + ((int)minigame + 1); }
	static string Over(string child) { return Text("Canvas/MiniGameOverDialog/" + child); }
	static MiniGameOverDialogController GameOver { get { return Find<MiniGameOverDialogController>("Canvas/MiniGameOverDialog"); } }
	static bool Active(string path) { return Program.Find(path).activeSelf; }
	static Transform Panel { get { return Program.Find("Canvas/MainPanel").transform; } }
	/// <summary>
	/// Only active children are returned, so objects that have been switched off are left out.
	/// </summary>
	static List<Transform> Named(string name) { return Panel.Cast<Transform>().Where(t => t.name == name && t.gameObject.activeSelf).ToList(); }

	static void OpenMinigames()
	{
		// LoadScene only changes scene at the end of a frame, so two frames let the new scene load
		// and then run once before the test reads it.
		Find<MenuPanelController>("Canvas/MenuPanel").MinisButtonPressed();
		Host.Frame();
		Host.Frame();
	}

	/// <summary>
	/// After the scene change the intro must be accepted, because play only starts once it is
	/// dismissed.
	/// </summary>
	static void Play(eMinigame minigame, bool mission = false)
	{
		if (mission)
			MinigamesManager.StartMinigameMission(minigame);
		else
			MinigamesManager.StartMinigamePractice(minigame);
		Host.Frame();
		Host.Frame();
		Find<MiniIntroDialogController>("Canvas/MiniIntroDialog").AcceptPressed();
	}

	/// <summary>
	/// The key is held for one frame, then released, and the game runs on for the given seconds so
	/// the move can finish.
	/// </summary>
	static void Key(KeyCode key, float seconds = 0.02f)
	{
		Host.KeyDown(key);
		Host.Frame();
		Host.KeyUp(key);
		Host.Run(seconds);
	}

	static void Tap(float x, float y, float seconds)
	{
		Host.SetMousePosition(new Vector3(x, y, 0));
		Host.MouseDown(0);
		Host.Frame();
		Host.MouseUp(0);
		Host.Run(seconds);
	}

	// Matchy
	static void Card(int i) { Find<CardController>("Canvas/GamePanel/Card#" + i).Tapped(); }
	static bool Open(int i) { return Active("Canvas/GamePanel/Card#" + i + "/Bomb"); }
	/// <summary>
	/// Groups the 16 cards by the bomb sprite behind each door, which gives eight pairs of card
	/// numbers counted from 1.
	/// </summary>
	static int[][] Pairs()
	{
		return Enumerable.Range(1, 16).GroupBy(i => Find<CardController>("Canvas/GamePanel/Card#" + i).BombSprite).Select(g => g.ToArray()).ToArray();
	}
	static void Match(IEnumerable<int[]> pairs)
	{
		foreach (int[] pair in pairs)
		{
			Card(pair[0]);
			Card(pair[1]);
		}
	}

	// Crossy
	static Transform Player { get { return Program.Find("Canvas/MainPanel/Player").transform; } }
	/// <summary>
	/// Moves every active object of that name to x and keeps its row, e.g. cars to x 399, away from
	/// the player's column at x 0.
	/// </summary>
	static void Place(string name, float x)
	{
		foreach (Transform t in Named(name))
			t.localPosition = new Vector3(x, t.localPosition.y, 0);
	}
	/// <summary>
	/// Starts at the screen centre (360, 640) and ends dx, dy away, releasing the button with no
	/// frame in between, then runs 0.3 seconds for the move.
	/// </summary>
	static void Swipe(float dx, float dy)
	{
		Host.SetMousePosition(new Vector3(360, 640, 0));
		Host.MouseDown(0);
		Host.Frame();
		Host.SetMousePosition(new Vector3(360 + dx, 640 + dy, 0));
		Host.MouseUp(0);
		Host.Run(0.3f);
	}
	/// <summary>
	/// Each leap is an up-arrow press plus 0.3 seconds, long enough for the hop to end before the
	/// next one.
	/// </summary>
	static void Leaps(int count)
	{
		for (int i = 0; i < count; i++)
			Key(KeyCode.UpArrow, 0.3f);
	}

	// Bomby: a bomb that the level has dropped, set just above the ground.
	static void LandBomb()
	{
		// A frame lets the level drop its first bomb, which is then put at y -465 so it lands
		// within the next 0.1 seconds and ends the round.
		Host.Frame();
		Named("Bomb(Clone)")[0].localPosition = new Vector3(0, -465, 0);
		Host.Run(0.1f);
	}

	[Fact]
	public void MinigamesSceneListsTheGamesLockedByRankPlaysAMissionForFiveDiamondsAndGoesHome()
	{
		// Seven diamonds pay for one five-diamond mission and leave 2 after Matchy starts.
		Data.Coins = 7;
		OpenMinigames();
		Assert.Equal(10, Program.Find("Canvas/MinigamesPanel/Content").transform.childCount);
		Assert.Equal("7", Text("Canvas/MinigamesPanel/Diamonds"));
		Assert.Equal("Matchy", Text(Row(eMinigame.Matchy) + "/Name"));
		Assert.Equal("Play mission now for", Text(Row(eMinigame.Matchy) + "/Description"));
		Assert.Equal("5", Text(Row(eMinigame.Matchy) + "/Cost"));
		Assert.Equal("Stacky", Text(Row(eMinigame.Stacky) + "/Name"));
		Assert.Equal("Unlocked at rank Captain", Text(Row(eMinigame.Stacky) + "/Description"));
		// Stacky needs Captain rank, so a new game can play neither its mission nor its practice.
		Assert.False(Find<Button>(Row(eMinigame.Stacky) + "/PlayButton").interactable);
		Assert.False(Active(Row(eMinigame.Stacky) + "/PracticeButton"));

		// Play time is expected to keep counting in the minigames scene.
		double time = Data.PlayTime;
		Host.Run(1);
		Assert.Equal(time + 1, Data.PlayTime, 3);
		Find<MinigamesController>("Canvas/MinigamesPanel").HomePressed();
		Host.Frame();
		Assert.Equal("Game", Host.ActiveScene);

		OpenMinigames();
		Find<MinigameController>(Row(eMinigame.Matchy)).PlayPressed();
		Host.Frame();
		Assert.Equal("Matchy", Host.ActiveScene);
		Assert.Equal(2, Data.Coins);
		Assert.Equal(1, Data.MinigamesPlayed);
		Assert.Equal(eMinigame.Matchy, Archon.Instance.CurrentMinigame);
	}

	[Fact]
	public void MissionNeedsTheRankAndFiveDiamondsWhilePracticeIsFreeAndRankingUpUnlocks()
	{
		// Matchy is refused with 4 diamonds, and Crossy and Catchy with 10 for rank alone, so the
		// scene stays and no diamonds are spent.
		Data.Coins = 4;
		OpenMinigames();
		Find<MinigameController>(Row(eMinigame.Matchy)).PlayPressed();
		Data.Coins = 10;
		MinigamesManager.StartMinigameMission(eMinigame.Crossy);
		Find<MinigameController>(Row(eMinigame.Catchy)).PlayPressed();
		Host.Frame();
		Assert.Equal("Minigames", Host.ActiveScene);
		Assert.Equal(10, Data.Coins);
		Assert.Equal(0, Data.MinigamesPlayed);

		Data.Rank = (int)eRankType.Grunt;
		// The open list is expected to pick up the new rank after a short run, without reopening
		// the scene.
		Host.Run(0.2f);
		Assert.Equal("Play mission now for", Text(Row(eMinigame.Crossy) + "/Description"));
		Assert.True(Active(Row(eMinigame.Crossy) + "/PracticeButton"));

		Find<MinigameController>(Row(eMinigame.Crossy)).PracticePressed();
		Host.Frame();
		Assert.Equal("Crossy", Host.ActiveScene);
		Assert.Equal(10, Data.Coins);
		// Practice costs nothing and leaves CurrentMinigame at Invalid.
		Assert.Equal(eMinigame.Invalid, Archon.Instance.CurrentMinigame);
	}

	[Fact]
	public void IntroDialogShowsTheDescriptionAndPlayStartsWhenItIsDismissed()
	{
		MinigamesManager.StartMinigamePractice(eMinigame.Matchy);
		Host.Frame();
		Host.Frame();
		Assert.Equal("Open the doors two at a time and match all eight pairs of bombs before the time runs out.", Text("Canvas/MiniIntroDialog/SpeechBubble/Message"));
		// Until the intro is accepted, a tapped card stays shut and the timer bar stays full.
		Card(1);
		Host.Run(1);
		Assert.False(Open(1));
		Assert.Equal(1f, Program.Find("Canvas/TimerBar").transform.localScale.x);

		Find<MiniIntroDialogController>("Canvas/MiniIntroDialog").AcceptPressed();
		// The Animator records the last state it was told to play, so the close animation can be
		// checked by name.
		Assert.Equal("MiniDialogCloseAnm", Find<Animator>("Canvas/MiniIntroDialog").State);
		Card(1);
		Host.Run(1);
		Assert.True(Open(1));
		Assert.True(Program.Find("Canvas/TimerBar").transform.localScale.x < 1f);
	}

	[Fact]
	public void WonMissionPaysItsSecondsOfCashToTheCityAndExitGoesBackToTheGame()
	{
		Data.Coins = 5;
		// Five diamonds pay for exactly one mission.
		Play(eMinigame.Matchy, true);
		double cash = City.Cash;
		Match(Pairs());

		Assert.True(Active("Canvas/MiniGameOverDialog"));
		Assert.Equal("Success!", Over("Title"));
		// The win is expected to pay 60 seconds of cash, which is 60 at a new game's 1 cash a
		// second.
		Assert.Equal("60 seconds of cash.", Over("Rewards"));
		Assert.Equal(cash + 60, City.Cash, 3);
		Assert.Equal(60, Data.SpecialMissionsCash, 3);
		Assert.Equal(1, Data.MiniMission[(int)eMinigame.Matchy]);
		Assert.False(Active("Canvas/MiniGameOverDialog/ContinueButton"));

		GameOver.ExitPressed();
		Host.Frame();
		Assert.Equal("Game", Host.ActiveScene);
	}

	[Fact]
	public void LostMissionOffersARetryForADiamondOrNoneWithoutDiamonds()
	{
		Data.Rank = (int)eRankType.Lieutenant;
		// Six diamonds cover the mission's 5 and the retry's 1, so the retry leaves 0.
		Data.Coins = 6;
		Play(eMinigame.Bomby, true);
		LandBomb();
		Assert.Equal("You failed!", Over("Title"));
		Assert.Equal("Try again for 1 diamond?", Over("Rewards"));
		Assert.Equal("Retry", Over("ContinueButton/RetryText"));
		GameOver.RestartPressed();
		Assert.Equal(0, Data.Coins);
		Assert.Equal("GameOverOutAnim", Find<Animator>("Canvas/MiniGameOverDialog").State);

		// With 5 diamonds nothing is left after the mission, so the loss offers no retry and no
		// reward.
		Data.Coins = 5;
		Play(eMinigame.Bomby, true);
		LandBomb();
		Assert.Equal("None.", Over("Rewards"));
		Assert.False(Active("Canvas/MiniGameOverDialog/ContinueButton"));
		Assert.Equal(0, Data.SpecialMissionsCash);
	}

	[Fact]
	public void PracticeHasNoRewardRetriesFreeAndNextStartsTheNextLevel()
	{
		// Practice never charges, so the 3 diamonds stay through a loss, a retry, a win and the
		// next level.
		Data.Coins = 3;
		Play(eMinigame.Bomby);
		LandBomb();
		Assert.Equal("None.", Over("Rewards"));
		Assert.Equal("Retry", Over("ContinueButton/RetryText"));
		GameOver.RestartPressed();
		Assert.Equal(3, Data.Coins);

		Play(eMinigame.Matchy);
		Match(Pairs());
		Assert.Equal("Success!", Over("Title"));
		Assert.Equal("None.", Over("Rewards"));
		Assert.Equal("Next", Over("ContinueButton/RetryText"));
		Assert.Equal(0, Data.SpecialMissionsCash);
		GameOver.RestartPressed();
		// Next is expected to start level 2 with every card shut and to record Matchy's level
		// index as 1.
		Assert.Equal("Level 2", Text("Canvas/RoundNumber"));
		Assert.False(Open(1));
		Assert.Equal(3, Data.Coins);
		Assert.Equal(1, Data.MiniCurrent[(int)eMinigame.Matchy]);
	}

	[Fact]
	public void MatchyTurnsCardsMatchesPairsTurnsMismatchesBackAndWinsWithEightPairs()
	{
		Play(eMinigame.Matchy);
		int[][] pairs = Pairs();
		Card(pairs[0][0]);
		Card(pairs[1][0]);
		Assert.True(Open(pairs[0][0]) && Open(pairs[1][0]));
		// 0.6 seconds is long enough for a mismatched pair to turn back.
		Host.Run(0.6f);
		Assert.False(Open(pairs[0][0]) || Open(pairs[1][0]));

		Match(pairs.Take(1));
		Host.Run(0.6f);
		Assert.True(Open(pairs[0][0]) && Open(pairs[0][1]));

		// Take(7) taps the pair already matched again, which must change nothing, so the round is
		// still open until the eighth pair.
		Match(pairs.Take(7));
		Assert.False(Active("Canvas/MiniGameOverDialog"));
		Match(pairs.Skip(7));
		Assert.Equal("Success!", Over("Title"));
	}

	[Fact]
	public void MatchyTimerLosesTheLevelButNotOneAlreadyWon()
	{
		// At level index 17 the round is expected to last 30 seconds: there is no loss at 29.9,
		// and a loss by 30.1.
		Data.MiniCurrent[(int)eMinigame.Matchy] = 17;
		Play(eMinigame.Matchy);
		Host.Run(29.9f);
		Assert.False(Active("Canvas/MiniGameOverDialog"));
		Host.Run(0.2f);
		Assert.Equal("You failed!", Over("Title"));

		GameOver.RestartPressed();
		// Running past the time limit after the retried level is won must not turn the win into a
		// loss.
		Match(Pairs());
		Host.Run(31);
		Assert.Equal("Success!", Over("Title"));
	}

	[Fact]
	public void ShootyPlayerMovesAndShootsHitAliensDieAndSpeedUpTheRestClearingThemWins()
	{
		Play(eMinigame.Shooty);
		Transform player = Program.Find("Canvas/MainPanel/Player").transform;
		Host.KeyDown(KeyCode.RightArrow);
		Host.Run(0.5f);
		Host.KeyUp(KeyCode.RightArrow);
		Host.Frame();
		// Holding right for 0.5 seconds is expected to move the player 70 units.
		Assert.Equal(70, player.localPosition.x, 2);
		Assert.NotEmpty(Named("Bullet(Clone)"));

		Host.Run(0.5f);
		List<Transform> aliens = Panel.Cast<Transform>().Where(t => t.GetComponent<AlienController>() != null).ToList();
		int killed = aliens.Count(a => !a.gameObject.activeSelf);
		Assert.True(killed > 0);
		Transform alien = aliens.First(a => a.gameObject.activeSelf);
		float x = alien.localPosition.x;
		Host.Frame();
		// Live aliens move at 50 plus 5 for each one killed per second of fixed step; e.g. with 2
		// killed, one frame moves 60 × fixedDeltaTime.
		Assert.Equal((50 + 5 * killed) * Time.fixedDeltaTime, Mathf.Abs(alien.localPosition.x - x), 3);

		ShootyController shooty = Find<ShootyController>("Canvas/Shooty");
		// Every other live alien is removed, so this one alone decides the win.
		foreach (Transform other in aliens.Where(a => a.gameObject.activeSelf && a != alien))
			shooty.DestroyAlien(other.GetComponent<AlienController>());
		Transform bullet = Named("Bullet(Clone)").First(b => b.localPosition.y < 0);
		// The last alien is put 20 above a player bullet (one below y 0), so the next frame counts
		// the hit.
		alien.localPosition = bullet.localPosition + new Vector3(0, 20, 0);
		Host.Frame();
		Assert.False(alien.gameObject.activeSelf);
		Assert.Equal("Success!", Over("Title"));
	}

	[Fact]
	public void ShootyIsLostWhenAliensGetTooLowOrABombHitsThePlayer()
	{
		Play(eMinigame.Shooty);
		Host.Frame();
		// Moving an alien down to y -280 is expected to end the round in a loss on the next frame.
		Panel.Cast<Transform>().First(t => t.name.StartsWith("Alien")).localPosition = new Vector3(-250, -280, 1);
		Host.Frame();
		Assert.Equal("You failed!", Over("Title"));

		Play(eMinigame.Shooty);
		Host.Frame();
		// A bomb 80 above the player is expected to hit it after more than 0.1 and at most 0.2
		// seconds.
		Named("Bomb(Clone)")[0].localPosition = Program.Find("Canvas/MainPanel/Player").transform.localPosition + new Vector3(0, 80, 0);
		Host.Run(0.1f);
		Assert.False(Active("Canvas/MiniGameOverDialog"));
		Host.Run(0.1f);
		Assert.Equal("You failed!", Over("Title"));
	}

	[Fact]
	public void StackyDroppersMoveATapDropsLandingSpawnsTheNextAndTheLastWins()
	{
		Play(eMinigame.Stacky);
		Host.Frame();
		Transform dropper = Named("Dropper(Clone)")[0];
		float x = dropper.localPosition.x;
		Host.Run(0.5f);
		// Droppers slide 70 units in 0.5 seconds.
		Assert.Equal(x + 70, dropper.localPosition.x, 1);

		for (int i = 1; i <= 6; i++)
		{
			Assert.False(Active("Canvas/MiniGameOverDialog"));
			// The newest dropper is put at x 10, y 450, close enough above the stack to land on
			// it.
			Named("Dropper(Clone)").Last().localPosition = new Vector3(10, 450, 0);
			Tap(0, 0, 1.2f);
			// Each landing spawns a new dropper until the sixth: i = 1 gives 2 droppers, and i = 6
			// gives 7 - 1 = 6.
			Assert.Equal(i + 1 - (i / 6), Named("Dropper(Clone)").Count);
		}
		Assert.Equal(-515 + 250, Named("Dropper(Clone)").Last().localPosition.y, 1);
		Assert.Equal("Success!", Over("Title"));
	}

	[Fact]
	public void StackyDropperMissingTheStackLoses()
	{
		Play(eMinigame.Stacky);
		Host.Frame();
		Tap(0, 0, 1.2f);
		// At x 150 the dropper misses the stack, the round is lost, and one active dropper is
		// left.
		Named("Dropper(Clone)").Last().localPosition = new Vector3(150, 450, 0);
		Tap(0, 0, 1.2f);
		Assert.Single(Named("Dropper(Clone)"));
		Assert.Equal("You failed!", Over("Title"));
	}

	[Fact]
	public void CrossyKeysAndSwipesStepAndLeapAndCrossingOnTheLogsWins()
	{
		Play(eMinigame.Crossy);
		Place("Car(Clone)", 399);
		Key(KeyCode.LeftArrow);
		// A left step is 55 units, a right swipe of 100 brings the player back to 0, and an up
		// swipe leaps one row to y -380.
		Assert.Equal(-55, Player.localPosition.x, 2);
		Swipe(100, 0);
		Assert.Equal(0, Player.localPosition.x, 2);
		Swipe(0, 100);
		Assert.Equal(-380, Player.localPosition.y, 2);

		Leaps(3);
		// After three more leaps, logs are moved to x 0 so the next leap lands on the log at y 20,
		// and the player is expected to ride with it.
		Place("Log(Clone)", 0);
		Leaps(1);
		Transform log = Named("Log(Clone)").First(t => t.localPosition.y == 20);
		Assert.Equal(log.localPosition.x, Player.localPosition.x, 2);
		Leaps(3);
		Assert.Equal("Success!", Over("Title"));
	}

	[Fact]
	public void CrossyIsLostToACarToALogLeavingTheScreenAndToTheWater()
	{
		Play(eMinigame.Crossy);
		Place("Car(Clone)", 399);
		Leaps(1);
		// The car in the player's row is moved to x 100, close enough to hit the player within 0.5
		// seconds.
		Named("Car(Clone)").First(t => t.localPosition.y == -380).localPosition = new Vector3(100, -380, 0);
		Host.Run(0.5f);
		Assert.Equal("You failed!", Over("Title"));

		Play(eMinigame.Crossy);
		Place("Car(Clone)", 399);
		Leaps(4);
		Place("Log(Clone)", 0);
		Leaps(1);
		Assert.False(Active("Canvas/MiniGameOverDialog"));
		// The logs in the player's row are moved to x -200, and the player on one is expected to
		// be lost with it within 0.5 seconds.
		foreach (Transform log in Named("Log(Clone)").Where(t => t.localPosition.y == 20))
			log.localPosition = new Vector3(-200, 20, 0);
		Host.Run(0.5f);
		Assert.Equal("You failed!", Over("Title"));

		Play(eMinigame.Crossy);
		Place("Car(Clone)", 399);
		// With the logs at x 300, away from the player's column, the fifth leap lands in the
		// water.
		Place("Log(Clone)", 300);
		Leaps(5);
		Assert.Equal("You failed!", Over("Title"));
	}

	[Fact]
	public void BombyTapsFireMissilesFromThePoolThatDestroyTheFallingBombsAndClearingThemWins()
	{
		Play(eMinigame.Bomby);
		// After 14.1 seconds six bombs are expected to have fallen.
		Host.Run(14.1f);
		Assert.Equal(6, Named("Bomb(Clone)").Count);
		// The bombs are moved to x 0, the column that a tap at screen x 360 maps to, since 360 -
		// 720 / 2 = 0.
		Place("Bomb(Clone)", 0);
		Tap(360, 1000, 1.5f);
		Assert.Equal(5, Named("Bomb(Clone)").Count);
		for (int i = 0; i < 5; i++)
			Tap(360, 1000, 1.5f);
		Assert.Empty(Named("Bomb(Clone)"));
		// Only one missile object exists, active or not, so each tap reuses it.
		Assert.Single(Panel.Cast<Transform>(), t => t.name == "Missile(Clone)");
		Assert.Equal("Success!", Over("Title"));
	}

	[Fact]
	public void StatsCountTheAchievementsEarntAsAFigurePassesATier()
	{
		MenuPanelController menu = Find<MenuPanelController>("Canvas/MenuPanel");
		menu.StatsButtonPressed();
		// A new game already counts one achievement. Then 9 total hits, 10 total hits and a
		// Hustler upgrade each pass a tier and add one to the count out of 85.
		Assert.Contains("Achievements earnt: 1 / 85\n", Text("Canvas/StatsPanel/Stats"));
		Assert.Contains("Total Missions Completed: 0\n", Text("Canvas/StatsPanel/Stats"));
		Data.TotalHits = 9;
		menu.StatsButtonPressed();
		Assert.Contains("Achievements earnt: 2 / 85\n", Text("Canvas/StatsPanel/Stats"));
		Data.TotalHits = 10;
		menu.StatsButtonPressed();
		Assert.Contains("Achievements earnt: 3 / 85\n", Text("Canvas/StatsPanel/Stats"));
		City.Upgrades[(int)eItem.Hustler] = 1;
		menu.StatsButtonPressed();
		Assert.Contains("Achievements earnt: 4 / 85\n", Text("Canvas/StatsPanel/Stats"));
	}
}
