/*
 * Runs the idle economy from the main camera. Start builds one rackets row per item, and each
 * fixed step advances powerup timers, cash and the mission, refreshes one row in rotation and
 * saves every 30 seconds. Public methods are the entry points taps reach; they route into the
 * managers and into the panels the scene wires, while game state lives in
 * Archon.Instance.GameData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// The values double as indexes into ButtonPulsers.
	/// </summary>
	public enum eButton : int
	{
		Shop,
		Rackets,
		Dropins
	}

	public GameGrid GameGrid = new GameGrid();
	public int BuyAmount = 1;

	public RectTransform RacketsContent;
	public Transform ItemPrefab;
	public Transform ScorePrefab;
	public Pulser[] ButtonPulsers;

	public SettingsPanelController SettingsPanel;
	public StatsPanelController StatsPanel;
	public HelpPanelController HelpPanel;
	public MoreGamesPanelController MoreGamesPanel;
	public ShopPanelController ShopPanel;
	public LeaderboardPanelController LeaderboardPanel;
	public RequestsPanelController RequestsPanel;
	public BossPanelController BossPanel;
	public ManagerPanelController ManagerPanel;
	public PowerupsPanelController PowerupsPanel;
	public MessagePanelController MessagePanel;
	public NotificationController Notification;
	public RankedUpDialogController RankedUpDialog;
	public TutorialController Tutorial;
	public VaultRaidController VaultRaid;

	/// <summary>
	/// Static, so ItemsManager and RanksManager are initialised once per process even though each
	/// scene load creates a new controller.
	/// </summary>
	private static bool Initialised = false;
	private static float SAVE_INTERVAL = 30.0f;

	private List<ItemController> Items = new List<ItemController>();
	private int NextItem;
	/// <summary>
	/// Counts down in fixed-step seconds and is reset after each save.
	/// </summary>
	private float SaveTimer = SAVE_INTERVAL;

	private GameUI _GameUI;
	/// <summary>
	/// The GameUI component is looked up on first use and then cached.
	/// </summary>
	private GameUI GameUI
	{
		get
		{
			if (_GameUI == null)
				_GameUI = GetComponent<GameUI>();
			return _GameUI;
		}
	}

	void Awake()
	{
		if (!Initialised)
		{
			ItemsManager.Init();
			RanksManager.Init();
			Initialised = true;
		}
	}

	void Start()
	{
		// 30 frames per second with power saving on, 60 otherwise.
		Application.targetFrameRate = Archon.Instance.GameData.PowerSaving ? 30 : 60;

		// Rows sit at x 183, starting at y -60 and stepping down by 120: item 0 at -60, item 1 at
		// -180, item 2 at -300.
		float pos = -60;
		for (int i = 0; i < (int)eItem.Max; i++)
		{
			Transform item = Instantiate(ItemPrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
			item.transform.SetParent(RacketsContent);
			item.transform.localPosition = new Vector3(183, pos, 0);
			ItemController controller = item.GetComponent<ItemController>();
			Items.Add(controller);
			controller.Set((eItem)i);
			pos -= 120;
		}

		MissionsManager.UpdateMissionText(-1);
		Archon.Instance.FacebookManager.GetAppRequests((success) => UpdateGiftsAvailable());
		RefreshAllUI();
	}

	void FixedUpdate()
	{
		float dt = Time.fixedDeltaTime;
		GameData gameData = Archon.Instance.GameData;

		PowerupsManager.UpdateTimers(dt);
		// A city id of -1 means the current city; with multiply true the seconds are scaled by
		// both the time and the cash multipliers.
		UpdateCash(-1, true, dt * PowerupsManager.CalculateTimeMultiplier());
		MissionsManager.UpdateMission(dt);
		gameData.PlayTime += dt;

		// Only one row refreshes per step, in turn, so with N items each row refreshes every N
		// steps.
		Items[NextItem].UpdateUI();
		NextItem = (NextItem + 1) % Items.Count;

		RefreshCashUI();

		SaveTimer -= dt;
		if (SaveTimer <= 0)
		{
			SaveTimer = SAVE_INTERVAL;
			Archon.Instance.SaveGame();
		}
	}

	/// <summary>
	/// Adds seconds times the CPS, with CPS floored at 1, to the flat cash; for example CPS 0.4, 2
	/// seconds and cash 5 give 5 + 2 × 1 = 7. The sum goes into the city's Cash and TotalCash and
	/// into LifetimeCash, and is returned.
	/// </summary>
	public static double AddCash(int city_id, float seconds, double cash)
	{
		GameData gameData = Archon.Instance.GameData;
		if (city_id < 0)
			city_id = gameData.CurrentCity;

		double cps = ItemsManager.CalculateCPS(city_id);
		cash += seconds * (cps < 1.0 ? 1.0 : cps);

		CityData city = gameData.CityData[city_id];
		city.Cash += cash;
		city.TotalCash += cash;
		gameData.LifetimeCash += cash;

		return cash;
	}

	public double UpdateCash(int city_id, bool multiply, float seconds, double cash = 0, bool refresh = false)
	{
		// Only the seconds are scaled, so the flat cash part is never multiplied.
		if (multiply)
			seconds *= PowerupsManager.CalculateCashMultiplier();

		double added = AddCash(city_id, seconds, cash);

		if (refresh)
			RefreshAllUI();

		return added;
	}

	public void BuyItem(eItem item, int amount)
	{
		GameData gameData = Archon.Instance.GameData;
		int cityId = gameData.CurrentCity;
		CityData city = gameData.CityData[cityId];
		double cost = ItemsManager.GetItemCost((int)item, cityId, amount);

		// A purchase the city cannot afford returns silently, with nothing changed.
		if (city.Cash < cost)
			return;

		city.Cash -= cost;
		city.SpentCash += cost;
		gameData.LifetimeCashSpent += cost;
		city.ItemCounts[(int)item] += amount;

		UpgradesManager.Upgrade upgrade = UpgradesManager.GetUpgrade(item);
		// The upgrade level is the item count divided by Frequency in whole numbers, capped at
		// Maximum; 25 items with frequency 10 and maximum 5 give level 2.
		city.Upgrades[(int)item] = Mathf.Min(city.ItemCounts[(int)item] / upgrade.Frequency, upgrade.Maximum);
		city.BossLevel = CityManager.GetUnderBossLevel(cityId);

		AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);
		RefreshAllUI();
	}

	public void BuyPowerup(int id)
	{
		if (PowerupsManager.PurchasePowerup(id))
		{
			PowerupsPanel.UpdatePowerup(id);
			RefreshAllUI();
		}
		else
		{
			// A failed purchase notifies, pulses the shop button and opens the shop.
			ShowNotification("Not enough diamonds", "Earn, steal or buy more diamonds to use this powerup.", eButton.Shop);
			ShowShop();
		}
	}

	public void CreateScore(double amount, Transform parent, Vector3 local_position)
	{
		Transform score = Instantiate(ScorePrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
		score.transform.SetParent(parent);
		score.transform.localPosition = local_position;
		score.GetComponent<ScoreController>().Init(amount);
	}

	/// <summary>
	/// Every notification is added to the message panel; it slides in only when the given setting
	/// flag is on.
	/// </summary>
	private void Notify(string title, string message, bool show)
	{
		MessagePanel.AddMessage(title, message);
		if (show)
		{
			Notification.SetMessage(title, message);
			Notification.SlideIn();
		}
	}

	public void ShowNotification(string title, string message)
	{
		// This overload obeys LoNotes, while the other two obey HiNotes; the int overload
		// otherwise behaves like this one.
		Notify(title, message, Archon.Instance.GameData.LoNotes);
	}

	public void ShowNotification(string title, string message, int dialog)
	{
		Notify(title, message, Archon.Instance.GameData.HiNotes);
	}

	public void ShowNotification(string title, string message, eButton button)
	{
		Notify(title, message, Archon.Instance.GameData.HiNotes);
		ButtonPulsers[(int)button].enabled = true;
	}

	public void PulseRacketsButton()
	{
		ButtonPulsers[(int)eButton.Rackets].enabled = true;
	}

	public void PulseDropinsButton()
	{
		ButtonPulsers[(int)eButton.Dropins].enabled = true;
	}

	private void RefreshCashUI()
	{
		GameData gameData = Archon.Instance.GameData;
		GameUI.CashText.text = Utils.NumberToStringOnePoint(CityManager.GetCash());
		// The CPS shown includes the cash multiplier, matching what FixedUpdate adds.
		GameUI.CPSText.text = Utils.NumberToStringOnePoint(ItemsManager.CalculateCPS(gameData.CurrentCity) * PowerupsManager.CalculateCashMultiplier()) + " / sec";
		GameUI.DiamondsText.text = gameData.Coins.ToString();
	}

	public void RefreshRespectUI()
	{
		GameData gameData = Archon.Instance.GameData;
		GameUI.RankText.text = RanksManager.GetCurrentRank().Name;
		// Shows respect against the next rank's cost, or respect alone at the last rank.
		if (gameData.Rank + 1 < RanksManager.GetRankCount())
			GameUI.RespectText.text = (int)gameData.Respect + " / " + RanksManager.GetRank(gameData.Rank + 1).Cost;
		else
			GameUI.RespectText.text = ((int)gameData.Respect).ToString();
	}

	public void RefreshAllUI()
	{
		RefreshCashUI();
		RefreshRespectUI();
		foreach (ItemController item in Items)
			item.UpdateUI();
		UpdateGiftsAvailable();
	}

	public void UpdateGiftsAvailable()
	{
		GameUI.GiftsText.text = Archon.Instance.FacebookManager.AppRequests.Count.ToString();
	}

	public void ShowRankedUpDialog()
	{
		RankedUpDialog.Show(true);
	}

	public void ShowRankRewards()
	{
		RanksManager.Rank rank = RanksManager.GetCurrentRank();
		ShowNotification("Ranked up!", "You are now a " + rank.Name + " and earnt " + rank.UnlockReward + " diamonds.");
	}

	public void ShowTutorial(eTutorialStage stage)
	{
		Tutorial.ShowStage(stage);
		Tutorial.SlideIn();
	}

	public void ShowAchievements()
	{
		ShowNotification("Achievements", "You have earnt " + AchievementManager.GetAchievementsEarntCount() + " of " + AchievementManager.GetAchievementsCount() + " achievements.");
	}

	public void ShowMinis()
	{
		// Saves before switching scenes, so progress since the last timed save is kept.
		Archon.Instance.SaveGame();
		SceneManager.LoadScene("Minigames");
	}

	public void ShowStats()
	{
		StatsPanel.SlideIn();
	}

	public void ShowInvite()
	{
		Archon.Instance.FacebookManager.SendAppRequest(null, "Join me!", "Come and build your crime empire with me!", "invite", (success) => {
			if (success)
				ShowNotification("Invite sent", "Your friends have been invited.");
		});
	}

	public void ShowLeaderboards()
	{
		LeaderboardPanel.SlideIn();
	}

	public void ShowGifts()
	{
		RequestsPanel.SlideIn();
	}

	public void ShowBackup()
	{
		FacebookManager facebook = Archon.Instance.FacebookManager;
		// The backup is stored under the FB user ID, and the callback's result picks the message.
		DataServer.SetGameData(this, facebook.GetUserID(), Archon.Instance.GetGameDataBytes(), false, (success) => {
			if (success)
				ShowNotification("Backup", "Your game has been backed up.");
			else
				ShowNotification("Backup", "Your game could not be backed up. Please try again later.");
		});
	}

	public void ShowRestore()
	{
		FacebookManager facebook = Archon.Instance.FacebookManager;
		DataServer.GetGameData(this, facebook.GetUserID(), false, (bytes, offset) => {
			// The bytes are applied only when they are non-null and SetGameDataBytes accepts them;
			// then the game is saved and the mission text and UI refreshed. Otherwise the current
			// game is left as it was.
			if (bytes != null && Archon.Instance.SetGameDataBytes(bytes, offset))
			{
				Archon.Instance.SaveGame();
				MissionsManager.UpdateMissionText(-1);
				RefreshAllUI();
				ShowNotification("Restore", "Your game has been restored.");
			}
			else
			{
				ShowNotification("Restore", "There is no backup to restore. Your game has not changed.");
			}
		});
	}

	public void ShowSettings()
	{
		SettingsPanel.SlideIn();
	}

	public void ShowShop()
	{
		ShopPanel.SlideIn();
	}

	public void ShowHelp()
	{
		HelpPanel.SlideIn();
	}

	public void ShowMoreGames()
	{
		MoreGamesPanel.SlideIn();
	}

	public void ShowVaultRaid()
	{
		// The panel slides in before the raid starts.
		VaultRaid.SlideIn();
		VaultRaid.StartGame();
	}
}
