/*
 * Store-link panel: the first game button opens an external store page, and Back plays the tap
 * sound before sliding out.
 */
using UnityEngine;

public class MoreGamesPanelController : DlgController {
    public void Game1Pressed() {
        Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.othergame");
    }

    public void Game2Pressed() {
    }

    public void BackButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        this.SlideOut();
    }
}
