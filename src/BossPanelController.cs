/*
 * Shows the current city's boss panel: the boss level, the chosen manager's name and picture, and
 * each perk's status. It refreshes itself before sliding in and after a manager is chosen, and
 * passes manager and perk presses on to the game's other panels.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BossPanelController : DlgController {
    public TextMeshProUGUI BossText;
    public Image ManagerIcon;
    public TextMeshProUGUI ManagerName;
    public TextMeshProUGUI[] PerkStatus;

    private GameController _GameController;
    private GameController GameController {
        // Found lazily on the main camera, so it resolves only when first needed.
        get {
            if (_GameController == null)
                _GameController = Camera.main.GetComponent<GameController>();
            return _GameController;
        }
    }

    public PerkBossPanelController PerkBossPanel;

    public override void SlideIn() {
        // Refreshing first means the panel slides in showing current data.
        UpdateUI();
        base.SlideIn();
    }

    public void UpdateUI() {
        int cityId = Archon.Instance.GameData.CurrentCity;
        CityData cityData = Archon.ActiveCity;
        int level = CityManager.GetUnderBossLevel(cityId);

        if (level > 0) {
            BossText.text = "Boss of " + CityManager.GetCity(cityId).Name + ", level " + level;
        } else {
            BossText.text = "No boss in " + CityManager.GetCity(cityId).Name + " yet. Hire an Underboss to get one.";
        }

        // Stays "No manager" unless a leaderboard entry's ID matches; if several match, the last
        // one wins.
        ManagerName.text = "No manager";
        Archon.Instance.FacebookManager.LoadLeaderboard((bool success) => { }, false);
        foreach (FacebookManager.LeaderboardEntry entry in FacebookManager.Leaderboard) {
            if (entry.ID == cityData.ManagerID) {
                ManagerName.text = entry.Name;
            }
        }
        // The picture is fetched only when a manager ID is stored, and the sprite is set whenever
        // the download callback runs.
        if (cityData.ManagerID != string.Empty) {
            Archon.Instance.FacebookManager.DownloadFriendProfilePic(cityData.ManagerID, cityData.ManagerUrl, (sprite) => {
                ManagerIcon.sprite = sprite;
            });
        }

        // Each label i shows perk i, so PerkStatus must have no more entries than there are perks.
        for (int i = 0; i < PerkStatus.Length; i++) {
            eBossPerk perk = (eBossPerk)i;
            string status = "Locked";
            // Owned takes priority over unlocked, and anything else shows as Locked.
            if (BossManager.IsBossPerkOwned(perk, cityId)) {
                status = "Owned";
            } else if (BossManager.IsBossPerkUnlocked(perk, cityId)) {
                status = "Not Owned";
            }
            PerkStatus[i].text = BossManager.GetBossPerk(perk).Name + ": " + status;
        }
    }

    public void ManagerPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameController.ManagerPanel.SetCity(Archon.Instance.GameData.CurrentCity);
    }

    public void PerkPressed(int id) {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        PerkBossPanel.SetPerk((eBossPerk)id, Archon.Instance.GameData.CurrentCity);
    }

    public void ManagerSelected(string id, string pic_url) {
        CityData cityData = Archon.ActiveCity;
        cityData.ManagerID = id;
        cityData.ManagerUrl = pic_url;
        // Saved before refreshing so the panel shows the stored manager.
        Archon.Instance.SaveGame();
        UpdateUI();
    }

    public void BackPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        SlideOut();
    }
}
