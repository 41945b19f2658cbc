/*
 * Checks that state survives a restart. GameTest.Restart rebuilds the scene on the same save
 * folder, and NewSession alone only clears the Archon instance and other statics. The tests make
 * changes through the same panel presses the player uses, then compare Data, City, UI texts and
 * the save file afterwards.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Starting and saving the game, the settings panel, panels sliding in and out.
public class GameStateTests : GameTest
{
	[Fact]
	public void NewGameIsSavedAndFoundOnTheNextStart()
	{
		Assert.Single(Data.CityData);
		Assert.Equal(0, City.CurrentMission);
		Assert.Equal(1, City.BCM);
		Assert.Equal((int)eMinigame.Max, Data.MiniBest.Count);

		// Six seconds at one cash a second give enough cash to buy the first Thug.
		Host.Run(6);
		Find<ItemController>("Canvas/Rackets/Content/Item(Clone)#1").BuyPressed();
		Data.Coins = 7;
		Data.Rank = (int)eRankType.Soldier;
		Find<MenuPanelController>("Canvas/MenuPanel").SettingsButtonPressed();
		Find<SettingsPanelController>("Canvas/SettingsPanel").SoundButtonPressed();
		Find<SettingsPanelController>("Canvas/SettingsPanel").BackButtonPressed();
		// The reload runs one frame, which earns a little more cash, so up to 0.1 over the saved
		// figure is allowed.
		double cash = City.Cash;

		Restart();

		Assert.InRange(City.Cash, cash, cash + 0.1);
		Assert.Equal(7, Data.Coins);
		Assert.Equal("Soldier", Text("Canvas/HUD/Rank"));
		Assert.Equal(1, City.ItemCounts[(int)eItem.Thug]);
		Assert.Equal("1", Text("Canvas/Rackets/Content/Item(Clone)#1/Count"));
		Assert.False(Archon.Instance.IsAudioOn());
	}

	[Fact]
	public void UnreadableSaveStartsANewGame()
	{
		Data.Coins = 9;
		// Saving first makes game.sav exist, so the next line overwrites a real save with text
		// that is not valid JSON.
		Archon.Instance.SaveGame();
		File.WriteAllText(Path.Combine(SaveDir, "game.sav"), "{ not a save");
		// Only the statics are cleared and no scene is loaded; reading Data is then expected to
		// give a new game with 0 diamonds and one city.
		NewSession();

		Assert.Equal(0, Data.Coins);
		Assert.Single(Data.CityData);
	}

	[Fact]
	public void SettingsPanelTogglesEverySetting()
	{
		Find<MenuPanelController>("Canvas/MenuPanel").SettingsButtonPressed();
		SettingsPanelController settings = Find<SettingsPanelController>("Canvas/SettingsPanel");
		Assert.Equal("ToggleOn", settings.MusicButton.sprite.name);

		settings.MusicButtonPressed();
		settings.SoundButtonPressed();
		settings.HighPriorityButtonPressed();
		// Each setting is pressed once from its starting value. Music, sound and both kinds of
		// notes end off, energy saver ends on at 30 frames a second, and animations end off.
		settings.LowPriorityButtonPressed();
		settings.EnergySaverButtonPressed();
		settings.AnimsButtonPressed();

		Assert.False(Archon.Instance.IsMusicOn());
		Assert.False(Archon.Instance.IsAudioOn());
		Assert.False(Data.HiNotes);
		Assert.False(Data.LoNotes);
		Assert.Equal(30, Application.targetFrameRate);
		// The sign on the background is expected to hide when animations are off.
		Assert.False(Program.Find("Canvas/Background/Sign").activeSelf);
		Assert.Equal("ToggleOff", settings.MusicButton.sprite.name);
		Assert.Equal("ToggleOn", settings.EnergySaverButton.sprite.name);

		settings.EnergySaverButtonPressed();
		Assert.Equal(60, Application.targetFrameRate);

		TutorialManager.MarkStageCompleted(eTutorialStage.Missions);
		settings.ResetTutorial();
		Assert.False(TutorialManager.IsStageCompleted(eTutorialStage.Missions));

		settings.BackButtonPressed();
		Assert.False(settings.gameObject.activeSelf);
		// Leaving the panel is expected to save, so the file already holds HiNotes false.
		Assert.Contains("\"HiNotes\":false", File.ReadAllText(Path.Combine(SaveDir, "game.sav")));
	}

	[Fact]
	public void PanelSlidesInAndOutWithTheDialogSounds()
	{
		Find<MenuPanelController>("Canvas/MenuPanel").HelpButtonPressed();
		HelpPanelController help = Find<HelpPanelController>("Canvas/HelpPanel");
		// Sounds are picked by index into AudioManager's AudioSource components, using its SFX_
		// constants.
		AudioSource[] sounds = AudioManager.Instance.GetComponents<AudioSource>();

		Assert.True(help.gameObject.activeSelf);
		Assert.True(sounds[AudioManager.SFX_DLG_SHOW].isPlaying);

		help.BackPressed();
		Assert.False(help.gameObject.activeSelf);
		Assert.True(sounds[AudioManager.SFX_DLG_HIDE].isPlaying);

		// The show sound's play flag is cleared first, so the assert below proves SlideIn does not
		// set it again while audio is off.
		sounds[AudioManager.SFX_DLG_SHOW].Stop();
		Archon.Instance.SetAudio(false);
		help.SlideIn();
		Assert.False(sounds[AudioManager.SFX_DLG_SHOW].isPlaying);
	}
}
