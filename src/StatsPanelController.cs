/*
 * Builds a rich-text report of the player's overall, per-city and special-mission stats into one
 * TextMeshPro label, and rebuilds it on Start and each time the panel slides in. It also runs a
 * small confirm dialog for posting a screenshot to Facebook. ShareScreenshot resets the prompt and
 * shows Cancel and Confirm. ConfirmPressed hides the whole dialog and starts the post, and the
 * post's callback reopens the dialog with only OK and a result message.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StatsPanelController : DlgController
{
	// Panel
	public TextMeshProUGUI Stats;

	// Screen shot dialog
	public GameObject ConfirmDialog;
	public TextMeshProUGUI Message;
	public GameObject ShareButton;
	public GameObject CancelButton;
	public GameObject ConfirmButton;
	public GameObject OkButton;

	void Start ()
	{
		Refresh();

		FacebookManager facebook_manager = Archon.Instance.FacebookManager;
		// The share button's visibility is set only here, and Unity calls Start once, so a later
		// login or logout is not reflected while this panel lives.
		ShareButton.SetActive(facebook_manager.IsLoggedIn());
	}

	void OnEnable ()
	{
		// Restores the confirmation prompt so a success or failure message from an earlier share
		// does not linger; ShareScreenshot also calls this directly for the same reason.
		Message.text = "Confirming this screen shot share will post a screen shot of your stats as you see them on screen to your Facebook wall. Are you sure?";
	}

	public override void SlideIn ()
	{
		// The stats are rebuilt before the slide starts so the panel shows current values as it
		// appears.
		Refresh();
		base.SlideIn();
	}

	public void Refresh ()
	{
		GameData game_data = Archon.Instance.GameData;

		// 2048 is only the starting capacity; the builder grows if the report runs longer.
		StringBuilder str = new StringBuilder(2048);

		str.Append("<b><size=40><color=black>GENERAL</color></size></b>\n");
		str.Append("Current Cash: " + Utils.NumberToString(CityManager.GetCash()) + "\n");
		str.Append("Current Respect: " + game_data.Respect + "\n");
		str.Append("Lifetime Cash: " + Utils.NumberToString(game_data.LifetimeCash) + "\n");
		str.Append("Lifetime Spent Cash: " + Utils.NumberToString(game_data.LifetimeCashSpent) + "\n");
		str.Append("Lifetime Loot Cash: " + Utils.NumberToString(game_data.LifetimeLootCash) + "\n");
		str.Append("Lifetime Hot Loot Cash: " + Utils.NumberToString(game_data.LifetimeHotLootCash) + "\n");
		str.Append("Loot Laundered: " + game_data.LootCollected + "\n");
		str.Append("Loot Lost: " + game_data.LootLost + "\n");
		str.Append("Hot Loot Laundered: " + game_data.HotLootCollected + "\n");
		str.Append("Loot Chains: " + game_data.LootChain + "\n");
		str.Append("Hot Loot Chains: " + game_data.HotLootChain + "\n");
		str.Append("Close Calls: " + game_data.CloseCallsCollected + "\n");
		str.Append("Total Counterfeits Laundered: " + game_data.CounterfeitCollected + "\n");
		str.Append("Total Hits Ordered: " + game_data.TotalHits + "\n");
		str.Append("Total Cities Owned: " + CityManager.GetUnlockedCityCount() + "\n");
		str.Append("Total Bosses Owned: " + BossManager.GetBossOwnedCount() + "\n");
		str.Append("Total Boss Perks Owned: " + game_data.TotalPerks + "\n");
		str.Append("Total Missions Completed: " + MissionsManager.CalculateTotalMissionsComplete() + "\n");
		str.Append("Total Special Missions Played: " + game_data.MinigamesPlayed + "\n");
		str.Append("Total Special Missions Completed: " + MissionsManager.CalculateTotalSpecialMissionsComplete() + "\n");
		str.Append("Total Powerups Used: " + game_data.PowerupsUsed + "\n");
		str.Append("Total Boosts Used: " + game_data.BoostsUsed + "\n");
		str.Append("Total Owned Rackets: " + ItemsManager.GetItemsCountAcrossCities() + "\n");
		str.Append("Cash From Missions: " + Utils.NumberToString(game_data.MissionsCash) + "\n");
		str.Append("Cash From Special Missions: " + Utils.NumberToString(game_data.SpecialMissionsCash) + "\n");
		str.Append("Achievements earnt: " + AchievementManager.GetAchievementsEarntCount() + " / " + AchievementManager.GetAchievementsCount() + "\n");
	
		// PlayTime is in seconds and seconds are dropped from the output; for example 90061
		// seconds gives 1 day, 1 hour and 1 minute.
		System.TimeSpan time_span = System.TimeSpan.FromSeconds(game_data.PlayTime);
		str.Append("<b>Total play time:</b> " + time_span.Days + " days " + time_span.Hours + " hours " + time_span.Minutes + " minutes.\n");
	
		str.Append("<b><size=40><color=black>CITIES</color></size></b>\n");
		// City names come from CityManager by the same index n, so the CityData list and the city
		// list must share one order.
		for (int n=0; n<game_data.CityData.Count; ++n)
		{
			CityData city_data = game_data.CityData[n];
			str.Append("<u>" + CityManager.GetCity(n).Name + "</u>\n");
			str.Append("Current Cash: " + Utils.NumberToString(city_data.Cash) + "\n");
			str.Append("Lifetime Cash: " + Utils.NumberToString(city_data.TotalCash) + "\n");
			str.Append("Cash Spent: " + Utils.NumberToString(city_data.SpentCash) + "\n");
			str.Append("Lifetime Loot Cash: " + Utils.NumberToString(city_data.LifetimeLootCash) + "\n");
			str.Append("Lifetime Hot Loot Cash: " + Utils.NumberToString(city_data.LifetimeHotLootCash) + "\n");
			str.Append("Boss Level: " + city_data.BossLevel + "\n");
			str.Append("Total Boss Perks: " + BossManager.GetTotalBossPerksOwned(n) + "\n");
			str.Append("Total Owned Rackets: " + ItemsManager.GetAllItemsCount(n) + "\n");
			str.Append("Loot Laundered: " + city_data.LootCollected + "\n");
			str.Append("Hot Loot Laundered: " + city_data.HotLootCollected + "\n");
			str.Append("Total Counterfeits Laundered: " + city_data.CounterfeitCollected + "\n");
			str.Append("Loot Chains: " + city_data.LootChain + "\n");
			str.Append("Hot Loot Chains: " + city_data.HotLootChain + "\n");
			str.Append("Close Calls: " + city_data.CloseCallsCollected + "\n");
			// Negative CurrentMission values are clamped, so -1 shows as 0 missions completed.
			str.Append("Total Missions Completed: " + Mathf.Max(game_data.CityData[n].CurrentMission, 0) + "\n");
		}
	
		str.Append("<b><size=40><color=black>SPECIAL MISSIONS</color></size></b>\n");
		for (int n = 0; n < MinigamesManager.GetMinigamesCount(); ++n)
		{
			// The index is cast to eMinigame, and MiniCurrent and MiniBest are read at the same n,
			// so both arrays need at least GetMinigamesCount entries.
			str.Append("<b>" + MinigamesManager.GetMinigame((eMinigame)n).Name + "</b>: Current - " + game_data.MiniCurrent[n] + ", Best - " + game_data.MiniBest[n] + "\n");
		}
	
		Stats.text = str.ToString();
	}

	public void BackPressed ()
	{
		AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
		SlideOut();
	}

	public void ShareScreenshot ()
	{
		AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
		OnEnable();
		ConfirmDialog.SetActive(true);
		CancelButton.SetActive(true);
		ConfirmButton.SetActive(true);
		// OK stays hidden until the post result arrives and the dialog reopens.
		OkButton.SetActive(false);
	}

	public void CancelPressed ()
	{
		AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
		// Cancel only closes the dialog; no post is made.
		ConfirmDialog.SetActive(false);
	}

	public void OkPressed ()
	{
		AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
		// OK closes the result dialog; Cancel and Confirm stay hidden until the next
		// ShareScreenshot shows them again.
		ConfirmDialog.SetActive(false);
	}

	public void ConfirmPressed ()
	{
		AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
		// The dialog is closed and its choice buttons hidden before the post starts, so they
		// cannot be pressed again while the post runs.
		ConfirmDialog.SetActive(false);
		CancelButton.SetActive(false);
		ConfirmButton.SetActive(false);

		FacebookManager facebook_manager = Archon.Instance.FacebookManager;
		// The callback reopens the dialog showing only OK, since Cancel and Confirm were hidden
		// above, and replaces the prompt with the result text.
		facebook_manager.PostScreenShot((success) => {
			ConfirmDialog.SetActive(true);
			OkButton.SetActive(true);
			if (success == true)
				Message.text = "The screen shot was successfully shared.";
			else
				Message.text = "The screen shot could not be shared at this time. Please try again later.";
		});
	}
}
