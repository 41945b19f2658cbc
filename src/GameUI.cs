/*
 * Holds the main screen's text fields and background animation objects. Start shows or hides the
 * animations from the saved setting, and the mission methods set their text directly.
 */
using UnityEngine;
using TMPro;

public class GameUI : MonoBehaviour
{
	public TextMeshProUGUI CashText;
	public TextMeshProUGUI CPSText;
	public TextMeshProUGUI DiamondsText;
	public TextMeshProUGUI RankText;
	public TextMeshProUGUI RespectText;
	public TextMeshProUGUI GiftsText;
	public TextMeshProUGUI MissionText;
	public TextMeshProUGUI MissionProgressText;
	public GameObject[] BackgroundAnims;

	void Start()
	{
		ShowBackgroundAnims(Archon.Instance.GameData.BackgroundAnims);
	}

	public void UpdateMission(string text)
	{
		MissionText.text = text;
	}

	public void UpdateMissionProgress(string text)
	{
		MissionProgressText.text = text;
	}

	/// <summary>
	/// Activates or deactivates every object in BackgroundAnims; it does not change the saved
	/// BackgroundAnims setting.
	/// </summary>
	public void ShowBackgroundAnims(bool show)
	{
		foreach (GameObject anim in BackgroundAnims)
			anim.SetActive(show);
	}
}
