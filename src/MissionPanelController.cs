/*
 * Whenever the panel is enabled, refreshes the mission text from the current city's
 * CurrentMission; Dismiss slides the panel out.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MissionPanelController : DlgController {
    public TextMeshProUGUI MissionText;

    public void OnEnable() {
        this.SetMission();
    }

    public void SetMission() {
        GameData gameData = Archon.Instance.GameData;
        CityData cityData = gameData.CityData[gameData.CurrentCity];
        MissionText.text = MissionsManager.GetMissionText(cityData.CurrentMission, true);
    }

    public void Dismiss() {
        this.SlideOut();
    }
}
