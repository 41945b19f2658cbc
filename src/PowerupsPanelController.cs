/*
 * Lists every powerup as a prefab row, built once in Start with one row per index up to
 * PowerupsManager.GetMaxPowerups. The row controllers are kept in Powerups, so each one's position
 * equals its powerup index. SlideIn refreshes all rows before showing the panel, and UpdatePowerup
 * redraws a single row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerupsPanelController : DlgController {
    public RectTransform PowerupsContent;
    public Transform PowerupPrefab;
    public ScrollRect ScrollRect;

    private List<PowerupController> _Powerups = new List<PowerupController>();

    public List<PowerupController> Powerups {
        get { return _Powerups; }
    }

    private void Start() {
        PopulateContent();
    }

    /// <summary>
    /// The refresh runs before the base slide so the panel does not show stale values. If Start has
    /// not run yet, the list is empty and nothing is updated.
    /// </summary>
    public override void SlideIn() {
        this.UpdateAllPowerups();
        base.SlideIn();
    }

    void PopulateContent() {
        // Create rows of boost buttons based on num of boosts
        float height = 120f;
        int count = PowerupsManager.GetMaxPowerups();
        PowerupsContent.sizeDelta += new Vector2(0, count * height - PowerupsContent.rect.height);
        float pos = -height / 2;
        for (int i = 0; i < count; i++) {
            Transform button = Instantiate(PowerupPrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
            button.transform.SetParent(PowerupsContent);
            button.transform.localScale = new Vector3(1, 1, 1);
            button.transform.localPosition = new Vector3(183, pos, 0);
            PowerupController powerupController = button.GetComponent<PowerupController>();
            Powerups.Add(powerupController);
            powerupController.Set(i);
            pos -= height;
        }
    }

    public void UpdateAllPowerups() {
        foreach (PowerupController controller in Powerups) {
            controller.UpdateUI();
        }
    }

    public void UpdatePowerup(int boost) {
        // Indexes by powerup number, which matches the order in which the rows were added.
        PowerupController controller = Powerups[boost];
        controller.UpdateUI();
    }

    public void BackPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        this.SlideOut();
    }
}
