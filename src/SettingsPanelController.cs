/*
 * Settings screen with six toggles, each showing ToggleSprites[1] when on and ToggleSprites[0]
 * when off. OnEnable syncs every sprite with the current state. Each press handler flips one
 * setting, plays the tap sound and redraws only its own button. Music and sound go through
 * Archon's setters while the other flags live directly on GameData, and BackButtonPressed saves
 * the game before sliding out.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanelController : DlgController {
    public Image MusicButton;
    public Image SoundButton;
    public Image HighPriorityButton;
    public Image LowPriorityButton;
    public Image EnergySaverButton;
    public Image BackgroundAnimsButton;
    public Sprite[] ToggleSprites;

    private GameUI _GameUI;
    private GameUI GameUI {
        get {
            if (_GameUI == null)
                _GameUI = Camera.main.GetComponent<GameUI>();
            return _GameUI;
        }
    }

    public void OnEnable() {
        GameData gameData = Archon.Instance.GameData;
        if (Archon.Instance.IsMusicOn()) {
            MusicButton.sprite = ToggleSprites[1];
        } else {
            MusicButton.sprite = ToggleSprites[0];
        }

        if (Archon.Instance.IsAudioOn()) {
            SoundButton.sprite = ToggleSprites[1];
        } else {
            SoundButton.sprite = ToggleSprites[0];
        }

        if (gameData.HiNotes) {
            HighPriorityButton.sprite = ToggleSprites[1];
        } else {
            HighPriorityButton.sprite = ToggleSprites[0];
        }

        if (gameData.LoNotes) {
            LowPriorityButton.sprite = ToggleSprites[1];
        } else {
            LowPriorityButton.sprite = ToggleSprites[0];
        }

        if (gameData.PowerSaving) {
            EnergySaverButton.sprite = ToggleSprites[1];
        } else {
            EnergySaverButton.sprite = ToggleSprites[0];
        }

        if (gameData.BackgroundAnims) {
            BackgroundAnimsButton.sprite = ToggleSprites[1];
        } else {
            BackgroundAnimsButton.sprite = ToggleSprites[0];
        }
    }

    public void MusicButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        // The sprite is chosen from the state read back after the set, not from the requested
        // value, so the button matches whatever Archon applied.
        Archon.Instance.SetMusic(!Archon.Instance.IsMusicOn());

        if (Archon.Instance.IsMusicOn()) {
            MusicButton.sprite = ToggleSprites[1];
        } else {
            MusicButton.sprite = ToggleSprites[0];
        }
    }

    public void SoundButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        Archon.Instance.SetAudio(!Archon.Instance.IsAudioOn());

        if (Archon.Instance.IsAudioOn()) {
            SoundButton.sprite = ToggleSprites[1];
        } else {
            SoundButton.sprite = ToggleSprites[0];
        }
    }

    public void HighPriorityButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameData data = Archon.Instance.GameData;
        // Only the in-memory flag changes here, and nothing in this panel saves it until
        // BackButtonPressed calls SaveGame.
        data.HiNotes = !data.HiNotes;

        if (data.HiNotes) {
            HighPriorityButton.sprite = ToggleSprites[1];
        } else {
            HighPriorityButton.sprite = ToggleSprites[0];
        }
    }

    public void LowPriorityButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameData data = Archon.Instance.GameData;
        data.LoNotes = !data.LoNotes;

        if (data.LoNotes) {
            LowPriorityButton.sprite = ToggleSprites[1];
        } else {
            LowPriorityButton.sprite = ToggleSprites[0];
        }
    }

    public void AnimsButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameData data = Archon.Instance.GameData;
        data.BackgroundAnims = !data.BackgroundAnims;

        if (data.BackgroundAnims) {
            BackgroundAnimsButton.sprite = ToggleSprites[1];
        } else {
            BackgroundAnimsButton.sprite = ToggleSprites[0];
        }

        // Unlike the other flags, this one is also applied to the scene at once through GameUI,
        // which is looked up lazily from the main camera.
        this.GameUI.ShowBackgroundAnims(data.BackgroundAnims);
    }

    public void EnergySaverButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameData data = Archon.Instance.GameData;
        data.PowerSaving = !data.PowerSaving;

        if (data.PowerSaving) {
            EnergySaverButton.sprite = ToggleSprites[1];
            // Power saving caps rendering at 30 frames per second, and turning it off restores 60.
            Application.targetFrameRate = 30;
        } else {
            EnergySaverButton.sprite = ToggleSprites[0];
            Application.targetFrameRate = 60;
        }
    }

    public void ResetTutorial() {
        // Sets the stage counter to 0 with no sound and no save, so the change is kept only once
        // the game is next saved.
        Archon.Instance.GameData.TutorialStages = 0;
    }

    public void BackButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        // Saving before the slide writes out every toggle that was changed while the panel was
        // open.
        Archon.Instance.SaveGame();
        this.SlideOut();
    }
}
