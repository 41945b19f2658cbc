/*
 * Drives the game's UI panels through their controllers and checks the resulting scene state:
 * notifications and the message list, the menu buttons, the stats text, the tutorial stages and
 * three daily games. Each test calls controller methods directly, advances time with Host.Run or
 * Host.Frame so animations and timed steps progress, then reads objects back by their hierarchy
 * path. Text reads a label's string and Active an object's own active flag.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Notifications, the menu and its panels, the tutorial, and the daily games.
public class PanelsTests : GameTest
{
	static MenuPanelController Menu { get { return Find<MenuPanelController>("Canvas/MenuPanel"); } }

	/// <summary>
	/// Uses activeSelf, so this reports the object's own flag even when a parent is inactive.
	/// </summary>
	static bool Active(string path)
	{
		return Program.Find(path).activeSelf;
	}

	[Fact]
	public void NotificationSlidesInAndOutAndEachLandsInTheMessagesNewestFirst()
	{
		Game.ShowNotification("Note 0", "Message 0");
		// After 0.12 seconds the first notification has slid in to a y position of 80.
		Host.Run(0.12f);
		Assert.Equal(80, Find<RectTransform>("Canvas/Notification").anchoredPosition.y);
		// These twelve arrive while the first is still showing; the banner switches to the newest
		// title rather than waiting.
		for (int i = 1; i <= 12; i++)
			Game.ShowNotification("Note " + i, "Message " + i);
		Assert.True(Active("Canvas/Notification"));
		Assert.Equal("Note 12", Text("Canvas/Notification/Title"));
		// Two seconds is enough for the banner to slide out and deactivate.
		Host.Run(2);
		Assert.False(Active("Canvas/Notification"));

		Find<MessagePanelController>("Canvas/MessagePanel").SlideIn();
		Host.Frame();
		// Thirteen notifications were raised (Note 0 to Note 12) but the list keeps ten, newest
		// first: Note 12 is clone #1, Note 3 is clone #10, and Notes 0 to 2 are dropped.
		Assert.Equal(10, Program.Find("Canvas/MessagePanel/Content").transform.childCount);
		Assert.Equal("Note 12", Text("Canvas/MessagePanel/Content/Message(Clone)#1/Title"));
		Assert.Equal("Note 3", Text("Canvas/MessagePanel/Content/Message(Clone)#10/Title"));

		// With LoNotes off the banner stays hidden, yet the message still goes to the top of the
		// list.
		Data.LoNotes = false;
		Game.ShowNotification("Quiet", "Low priority");
		Host.Frame();
		Assert.False(Active("Canvas/Notification"));
		Assert.Equal("Quiet", Text("Canvas/MessagePanel/Content/Message(Clone)#1/Title"));
	}

	[Fact]
	public void MenuButtonsOpenTheirPanelsOrDoTheirAction()
	{
		// All seven buttons are pressed before any check, so each panel must stay active after
		// later panels open.
		Menu.SlideIn();
		Menu.SettingsButtonPressed();
		Menu.StatsButtonPressed();
		Menu.LeaderboardsButtonPressed();
		Menu.GiftsButtonPressed();
		Menu.ShopButtonPressed();
		Menu.HelpButtonPressed();
		Menu.MoreGamesButtonPressed();
		foreach (string panel in new[] { "SettingsPanel", "StatsPanel", "LeaderboardPanel", "RequestsPanel", "ShopPanel", "HelpPanel", "MoreGamesPanel" })
			Assert.True(Active("Canvas/" + panel), panel);

		// Achievements opens no panel here; the test only sees a notification titled for it.
		Menu.AchievementsButtonPressed();
		Assert.Equal("Achievements", Text("Canvas/Notification/Title"));
		Find<MoreGamesPanelController>("Canvas/MoreGamesPanel").Game1Pressed();
		Assert.Contains("Application.OpenURL: http://play.google.com/store/apps/details?id=com.example.othergame", Log);

		// Back hides the menu; the minigames button loads another scene, which is active after one
		// frame.
		Menu.BackPressed();
		Assert.False(Active("Canvas/MenuPanel"));
		Menu.MinisButtonPressed();
		Host.Frame();
		Assert.Equal("Minigames", Host.ActiveScene);
	}

	[Fact]
	public void StatsPanelShowsTheGamesFigures()
	{
		// Three thugs plus two hustlers give 5 rackets; 3 * 3600 + 120 = 10920 seconds reads as 0
		// days 3 hours 2 minutes; four Matchy missions count as special missions while its scores
		// stay 0.
		City.ItemCounts[(int)eItem.Thug] = 3;
		City.ItemCounts[(int)eItem.Hustler] = 2;
		Data.PlayTime = 3 * 3600 + 120;
		Data.MiniMission[(int)eMinigame.Matchy] = 4;
		Menu.StatsButtonPressed();
		string stats = Text("Canvas/StatsPanel/Stats");

		Assert.Contains("Total Owned Rackets: 5\n", stats);
		Assert.Contains("Total Special Missions Completed: 4\n", stats);
		Assert.Contains("0 days 3 hours 2 minutes", stats);
		Assert.Contains("<b>Matchy</b>: Current - 0, Best - 0", stats);
	}

	[Fact]
	public void TutorialShowsOneStageAndPulsesItsButtonWhenDismissed()
	{
		// Only one stage shows at a time: asking for Dropins while Rackets is open returns false.
		Assert.True(TutorialManager.ShowTutorial(eTutorialStage.Rackets));
		Assert.True(Active("Canvas/TutorialPanel/Rackets"));
		Assert.False(Active("Canvas/TutorialPanel/Dropins"));
		Assert.False(TutorialManager.ShowTutorial(eTutorialStage.Dropins));

		Find<TutorialController>("Canvas/TutorialPanel").DismissedPressed();
		Assert.False(Active("Canvas/TutorialPanel"));
		Assert.True(Program.Find("Canvas/HUD/RacketsButton").GetComponent<Pulser>().enabled);

		// A new stage can open after the first is dismissed, but a stage already seen returns
		// false.
		Assert.True(TutorialManager.ShowTutorial(eTutorialStage.Dropins));
		Find<TutorialController>("Canvas/TutorialPanel").DismissedPressed();
		Assert.True(Program.Find("Canvas/HUD/DropinsButton").GetComponent<Pulser>().enabled);
		Assert.False(TutorialManager.ShowTutorial(eTutorialStage.Rackets));
	}

	/// <summary>
	/// Polls for up to 1000 frames until a pig shows its cop or punk object; a null return makes
	/// the caller's Tapped throw.
	/// </summary>
	static PigController PigShowing(PigGameController game, bool cop)
	{
		for (int frame = 0; frame < 1000; frame++)
		{
			PigController pig = game.Pigs.FirstOrDefault(p => (cop ? p.Cop : p.Punk).activeSelf);
			if (pig != null)
				return pig;
			Host.Frame();
		}
		return null;
	}

	[Fact]
	public void PiggyPunchPaysForPiggiesUntilAThugEndsIt()
	{
		PigGameController game = Find<PigGameController>("Canvas/PiggyPunchPanel");
		game.SlideIn();
		game.StartGame();
		// 1.5 seconds into the countdown it reads 2, and Back stays disabled while the game runs.
		Host.Run(1.5f);
		Assert.Equal("2", Text("Canvas/PiggyPunchPanel/Countdown"));
		Assert.False(game.BackButton.interactable);

		double cash = City.Cash;
		// Tapping a cop pays at least 5 into the city's cash and spawns a score popup.
		PigShowing(game, true).Tapped();
		Assert.True(game.Total >= 5);
		Assert.True(City.Cash >= cash + game.Total);
		Assert.NotNull(Program.Find("Canvas/PiggyPunchPanel/Score(Clone)"));

		// Tapping a punk ends the game, re-enables Back and records the daily as played.
		PigShowing(game, false).Tapped();
		Assert.StartsWith("The punk gave you the beating of your life!", Text("Canvas/PiggyPunchPanel/Message"));
		Assert.True(game.BackButton.interactable);
		Assert.NotEqual(0, Data.DailiesPlayed[(int)eDaily.PiggyPunch]);
	}

	[Fact]
	public void VaultRaidPaysForRewardsAndLetsYouBackOnceAllAreGone()
	{
		Game.ShowVaultRaid();
		VaultRaidController vault = Find<VaultRaidController>("Canvas/VaultRaidPanel");
		Host.Frame();
		// One frame after opening, the vault holds 28 reward items.
		Assert.Equal(28, vault.Parent.transform.childCount);

		double cash = City.Cash;
		VaultRaidItemController cashReward = vault.Parent.transform.Cast<Transform>().Select(t => t.GetComponent<VaultRaidItemController>()).First(r => r.Money);
		cashReward.Pressed();
		Assert.True(City.Cash > cash + 10);
		Assert.False(vault.BackButton.interactable);

		// After 25 seconds every reward is gone and Back works again.
		Host.Run(25);
		Assert.Equal(0, vault.Parent.transform.childCount);
		Assert.True(vault.BackButton.interactable);
	}

	[Fact]
	public void ReelsSpinForADiamondAndPayWins()
	{
		ReelsGameController reels = Find<ReelsGameController>("Canvas/ReelsPanel");
		reels.SlideIn();
		reels.StartGame();
		// Stopping reel 0 at 12 shows face texture 12 in ReelImages[1].
		reels.StopReel(0, 12);
		Assert.Same(Camera.main.GetComponent<GameResources>().MaleFaceTextures[12], reels.ReelImages[1].sprite);
		// With no diamonds a spin fails, raises a notification and opens the shop.
		reels.Spin();
		Assert.Equal("Not enough diamonds", Text("Canvas/Notification/Title"));
		Assert.True(Active("Canvas/ShopPanel"));

		Data.Coins = 30;
		double before = City.Cash;
		string winnings = "0";
		// Spins up to 30 times, 3.5 seconds each, stopping at the first non-zero winnings; the
		// button is disabled only while a spin runs.
		for (int spin = 0; spin < 30 && winnings == "0"; spin++)
		{
			reels.Spin();
			Assert.False(reels.SpinButton.interactable);
			Host.Run(3.5f);
			Assert.True(reels.SpinButton.interactable);
			winnings = Text("Canvas/ReelsPanel/Winnings");
		}
		Assert.NotEqual("0", winnings);
		Assert.True(Data.Coins < 30);
		Assert.True(City.Cash > before + 30);
	}
}
