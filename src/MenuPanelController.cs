/*
 * Turns menu button presses into calls on GameController. Every handler plays the button-tap sound
 * first and then asks GameController to show one screen, so the panel holds no state beyond a
 * cached controller reference. BackPressed instead slides this panel out through the DlgController
 * base.
 */
using UnityEngine;

public class MenuPanelController : DlgController {
    protected GameController _GameController;

    /// <summary>
    /// Looked up lazily from the main camera on first use and cached in _GameController, so the
    /// lookup runs again only while it returns null. The main camera must carry a GameController
    /// component, or each Show call below fails on a null reference.
    /// </summary>
    protected GameController GameController {
        get {
            if (_GameController == null)
                _GameController = Camera.main.GetComponent<GameController>();
            return _GameController;
        }
    }

    public void AchievementsButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameController.ShowAchievements();
    }

    public void MinisButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameController.ShowMinis();
    }

    public void StatsButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameController.ShowStats();
    }

    public void InviteButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameController.ShowInvite();
    }

    public void LeaderboardsButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameController.ShowLeaderboards();
    }

    public void GiftsButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameController.ShowGifts();
    }

    public void BackupButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameController.ShowBackup();
    }

    public void RestoreButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameController.ShowRestore();
    }

    public void SettingsButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameController.ShowSettings();
    }

    public void ShopButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameController.ShowShop();
    }

    public void HelpButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameController.ShowHelp();
    }

    public void MoreGamesButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameController.ShowMoreGames();
    }

    /// <summary>
    /// Closes only this panel and opens no GameController screen.
    /// </summary>
    public void BackPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        this.SlideOut();
    }
}
