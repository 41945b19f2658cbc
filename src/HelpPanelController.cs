/*
 * Help dialog whose back action plays the button tap sound and slides the panel out.
 */
using UnityEngine;
using UnityEngine.UI;
using static Utils;


public class HelpPanelController : DlgController {

    public HelpPanelController() {
    }

    public void BackPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        SlideOut();
    }
}
