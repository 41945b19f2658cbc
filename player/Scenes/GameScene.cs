// The "Game" scene: the main camera with GameController, GameUI and GameResources, the HUD, the rackets list,
// every panel of the game and the prefabs the scripts instantiate.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	/// <summary>
	/// Every panel is made the same way, with false passed to Ui.Node, and its controller is
	/// returned so the caller can wire fields.
	/// </summary>
	static T Panel<T>(string name, Transform canvas) where T : Component
	{
		return Ui.Node(name, canvas, false).AddComponent<T>();
	}

	/// <summary>
	/// One child is created per text name, and Label below finds those children by name to fill the
	/// controller's fields.
	/// </summary>
	static T Row<T>(string name, Transform prefabs, params string[] texts) where T : Component
	{
		T row = Ui.Add<T>(name, prefabs);
		foreach (string text in texts)
			Ui.Text(text, row.transform);
		return row;
	}

	/// <summary>
	/// Only direct children are searched; the first with the name wins, and null is returned when
	/// none matches.
	/// </summary>
	static TextMeshProUGUI Label(Component parent, string name)
	{
		foreach (Transform child in parent.transform)
			if (child.name == name)
				return child.GetComponent<TextMeshProUGUI>();
		return null;
	}

	/// <summary>
	/// Gives the camera object the three script components, then builds the canvas tree and the
	/// prefabs and assigns every field the scripts read, naming each object after its field so tree
	/// and tap paths match those names.
	/// </summary>
	public static void Build()
	{
		Camera camera = Ui.MainCamera();
		GameController game = camera.gameObject.AddComponent<GameController>();
		GameUI ui = camera.gameObject.AddComponent<GameUI>();
		GameResources resources = camera.gameObject.AddComponent<GameResources>();
		Transform canvas = Ui.Canvas();
		Transform prefabs = Ui.Prefabs();

		// Art
		resources.FemaleFaceTextures = Ui.Blanks("FemaleFace", 8);
		resources.MaleFaceTextures = Ui.Blanks("MaleFace", 13);
		resources.BossPerkTextures = Ui.Blanks("BossPerk", 16);
		resources.ShopItemSprites = Ui.Blanks("ShopItem", 6);
		// One icon per eItem value below eItem.Max, named ItemIcon0, ItemIcon1 and so on, so an
		// item's int value indexes its icon.
		resources.ItemIconPrefabs = Ui.Many((int)eItem.Max, i => Ui.Image("ItemIcon" + i, prefabs).transform);

		// Background and HUD
		Transform background = Ui.Node("Background", canvas).transform;
		// BackgroundAnims has two entries: Sign, which carries a SineController, and Twinkle,
		// which gets Twinkle2Controller on the next line through index 1.
		ui.BackgroundAnims = new GameObject[] { Ui.Add<SineController>("Sign", background).gameObject, Ui.Image("Twinkle", background).gameObject };
		ui.BackgroundAnims[1].AddComponent<Twinkle2Controller>();
		Transform hud = Ui.Node("HUD", canvas).transform;
		ui.CashText = Ui.Text("Cash", hud);
		ui.CPSText = Ui.Text("CPS", hud);
		ui.DiamondsText = Ui.Text("Diamonds", hud);
		ui.RankText = Ui.Text("Rank", hud);
		ui.RespectText = Ui.Text("Respect", hud);
		ui.GiftsText = Ui.Text("Gifts", hud);
		ui.MissionText = Ui.Text("Mission", hud);
		ui.MissionProgressText = Ui.Text("MissionProgress", hud);
		// One pulser per GameController.eButton value, named ShopButton, RacketsButton and
		// DropinsButton, so ButtonPulsers[(int)button] finds the right one. Each starts disabled
		// until a notification or a Pulse method enables it.
		game.ButtonPulsers = Ui.Many(3, i => {
			Pulser pulser = Ui.Button(((GameController.eButton)i) + "Button", hud).gameObject.AddComponent<Pulser>();
			pulser.enabled = false;
			return pulser;
		});

		// Rackets list
		GameObject rackets = Ui.Node("Rackets", canvas);
		rackets.AddComponent<ScrollRect>();
		game.RacketsContent = Ui.Node("Content", rackets.transform).GetComponent<RectTransform>();
		// GameController.Start clones this prefab once per item under RacketsContent, so the rows
		// appear as Item(Clone) under Canvas/Rackets/Content.
		ItemController item = Row<ItemController>("Item", prefabs, "Name", "Count", "CPS", "Cost", "BuyText", "Upgrade");
		item.Name = Label(item, "Name"); item.Count = Label(item, "Count"); item.CPS = Label(item, "CPS");
		item.Cost = Label(item, "Cost"); item.BuyText = Label(item, "BuyText"); item.Upgrade = Label(item, "Upgrade");
		item.BuyButton = Ui.Button("BuyButton", item.transform);
		game.ItemPrefab = item.transform;
		// CreateScore clones this and calls ScoreController.Init on the clone, so the prefab needs
		// both the text and the controller.
		game.ScorePrefab = Ui.Add<TextMeshProUGUI>("Score", prefabs).gameObject.AddComponent<ScoreController>().transform;

		// Menu, help, more games
		Panel<MenuPanelController>("MenuPanel", canvas);
		game.HelpPanel = Panel<HelpPanelController>("HelpPanel", canvas);
		game.MoreGamesPanel = Panel<MoreGamesPanelController>("MoreGamesPanel", canvas);

		// Settings
		SettingsPanelController settings = game.SettingsPanel = Panel<SettingsPanelController>("SettingsPanel", canvas);
		settings.MusicButton = Ui.Image("MusicButton", settings.transform);
		settings.SoundButton = Ui.Image("SoundButton", settings.transform);
		settings.HighPriorityButton = Ui.Image("HighPriorityButton", settings.transform);
		settings.LowPriorityButton = Ui.Image("LowPriorityButton", settings.transform);
		settings.EnergySaverButton = Ui.Image("EnergySaverButton", settings.transform);
		settings.BackgroundAnimsButton = Ui.Image("BackgroundAnimsButton", settings.transform);
		// Index 0 is the off sprite and index 1 the on sprite.
		settings.ToggleSprites = new Sprite[] { Ui.Blank("ToggleOff"), Ui.Blank("ToggleOn") };

		// Stats with the screen shot dialog
		StatsPanelController stats = game.StatsPanel = Panel<StatsPanelController>("StatsPanel", canvas);
		stats.Stats = Ui.Text("Stats", stats.transform);
		stats.ShareButton = Ui.Button("ShareButton", stats.transform).gameObject;
		// The dialog node sits inside the stats panel and holds the message text and all three of
		// its buttons.
		stats.ConfirmDialog = Ui.Node("ConfirmDialog", stats.transform, false);
		stats.Message = Ui.Text("Message", stats.ConfirmDialog.transform);
		stats.CancelButton = Ui.Button("CancelButton", stats.ConfirmDialog.transform).gameObject;
		stats.ConfirmButton = Ui.Button("ConfirmButton", stats.ConfirmDialog.transform).gameObject;
		stats.OkButton = Ui.Button("OkButton", stats.ConfirmDialog.transform).gameObject;

		// Mission and messages
		MissionPanelController mission = Panel<MissionPanelController>("MissionPanel", canvas);
		mission.MissionText = Ui.Text("MissionText", mission.transform);
		MessagePanelController messages = game.MessagePanel = Panel<MessagePanelController>("MessagePanel", canvas);
		messages.Content = Ui.Node("Content", messages.transform).GetComponent<RectTransform>();
		MessageController message = Row<MessageController>("Message", prefabs, "Title", "Message");
		message.Title = Label(message, "Title"); message.Message = Label(message, "Message");
		messages.MessagePrefab = message.transform;

		// Shop
		ShopPanelController shop = game.ShopPanel = Panel<ShopPanelController>("ShopPanel", canvas);
		shop.Content = Ui.Node("Content", shop.transform).GetComponent<RectTransform>();
		shop.BalanceText = Ui.Text("Balance", shop.transform);
		ShopItemController shopItem = Row<ShopItemController>("ShopItem", prefabs, "Name", "Price", "Description");
		shopItem.Name = Label(shopItem, "Name"); shopItem.Price = Label(shopItem, "Price"); shopItem.Description = Label(shopItem, "Description");
		shopItem.Icon = Ui.Image("Icon", shopItem.transform);
		// This BuyButton goes in no field, so it is reached by path through a ShopItem clone.
		Ui.Button("BuyButton", shopItem.transform);
		shop.ShopItemPrefab = shopItem.transform;

		// Powerups
		PowerupsPanelController powerups = game.PowerupsPanel = Panel<PowerupsPanelController>("PowerupsPanel", canvas);
		powerups.ScrollRect = powerups.gameObject.AddComponent<ScrollRect>();
		powerups.PowerupsContent = Ui.Node("Content", powerups.transform).GetComponent<RectTransform>();
		PowerupController powerup = Row<PowerupController>("Powerup", prefabs, "Name", "Description", "Cost", "Timer", "Multiplier");
		powerup.Name = Label(powerup, "Name"); powerup.Description = Label(powerup, "Description"); powerup.Cost = Label(powerup, "Cost");
		powerup.Timer = Label(powerup, "Timer"); powerup.Multiplier = Label(powerup, "Multiplier");
		powerup.Icon = Ui.Image("Icon", powerup.transform);
		powerup.UseButton = Ui.Button("UseButton", powerup.transform);
		powerup.ExtraParent = Ui.Node("Extra", powerup.transform).transform;
		powerup.PowerupBarBG = Ui.Node("PowerupBarBG", powerup.transform, false).GetComponent<RectTransform>();
		powerup.TimerBG = Ui.Node("TimerBG", powerup.PowerupBarBG).GetComponent<RectTransform>();
		// TimerBG is the only node here given an explicit size, 300 by 20.
		powerup.TimerBG.sizeDelta = new Vector2(300, 20);
		powerup.TimerBar = Ui.Node("TimerBar", powerup.TimerBG).GetComponent<RectTransform>();
		powerup.CashIcon = Ui.Image("CashIcon", powerup.transform).gameObject;
		powerup.ClockIcon = Ui.Image("ClockIcon", powerup.transform).gameObject;
		powerup.Arrow = Ui.Add<RiserController>("Arrow", powerup.transform);
		powerups.PowerupPrefab = powerup.transform;

		// Facebook: leaderboards, managers, gifts
		LeaderboardPanelController leaderboard = game.LeaderboardPanel = Panel<LeaderboardPanelController>("LeaderboardPanel", canvas);
		leaderboard.Content = Ui.Node("Content", leaderboard.transform).GetComponent<RectTransform>();
		LeaderboardItemController entry = Row<LeaderboardItemController>("LeaderboardItem", prefabs, "Name", "Position", "Score");
		entry.Name = Label(entry, "Name"); entry.Position = Label(entry, "Position"); entry.Score = Label(entry, "Score");
		entry.Icon = Ui.Image("Icon", entry.transform);
		leaderboard.Prefab = entry.transform;
		ManagerPanelController managers = game.ManagerPanel = Panel<ManagerPanelController>("ManagerPanel", canvas);
		managers.Content = Ui.Node("Content", managers.transform).GetComponent<RectTransform>();
		ManagerItemController manager = Row<ManagerItemController>("ManagerItem", prefabs, "Name");
		manager.Name = Label(manager, "Name");
		manager.Icon = Ui.Image("Icon", manager.transform);
		managers.Prefab = manager.transform;
		RequestsPanelController requests = game.RequestsPanel = Panel<RequestsPanelController>("RequestsPanel", canvas);
		requests.Content = Ui.Node("Content", requests.transform).GetComponent<RectTransform>();
		requests.GiftButton = Ui.Button("GiftButton", requests.transform);
		requests.GiftButtonText = Ui.Text("Text", requests.GiftButton.transform);
		RequestItemController request = Row<RequestItemController>("RequestItem", prefabs, "Name", "Message");
		request.Name = Label(request, "Name"); request.Message = Label(request, "Message");
		request.Icon = Ui.Image("Icon", request.transform);
		requests.Prefab = request.transform;

		// Boss and perks
		BossPanelController boss = game.BossPanel = Panel<BossPanelController>("BossPanel", canvas);
		boss.BossText = Ui.Text("Boss", boss.transform);
		boss.ManagerIcon = Ui.Image("ManagerIcon", boss.transform);
		boss.ManagerName = Ui.Text("ManagerName", boss.transform);
		// Sixteen texts all named Perk, one per BossPerk sprite above, so paths pick them as
		// Perk#1 to Perk#16.
		boss.PerkStatus = Ui.Many(16, i => Ui.Text("Perk", boss.transform));
		PerkBossPanelController perk = boss.PerkBossPanel = Panel<PerkBossPanelController>("PerkBossPanel", canvas);
		perk.Icon = Ui.Image("Icon", perk.transform);
		perk.Name = Ui.Text("Name", perk.transform);
		perk.Description = Ui.Text("Description", perk.transform);
		perk.Status = Ui.Text("Status", perk.transform);
		perk.BuyCost = Ui.Text("BuyCost", perk.transform);
		perk.UnlockRequirements = Ui.Text("UnlockRequirements", perk.transform);
		perk.BuyButton = Ui.Button("BuyButton", perk.transform).gameObject;

		// Tutorial and rank up
		TutorialController tutorial = game.Tutorial = Panel<TutorialController>("TutorialPanel", canvas);
		// Fourteen stage objects, each named after eTutorialStage value i, with a third argument
		// made of that name followed by " tutorial".
		tutorial.Stages = Ui.Many(14, i => Ui.Text(((eTutorialStage)i).ToString(), tutorial.transform, ((eTutorialStage)i) + " tutorial").gameObject);
		RankedUpDialogController rankedUp = game.RankedUpDialog = Panel<RankedUpDialogController>("RankedUpDialog", canvas);
		rankedUp.RankText = Ui.Text("Rank", rankedUp.transform);
		rankedUp.MinigamesText = Ui.Text("Minigames", rankedUp.transform);
		rankedUp.Diamonds = Ui.Text("Diamonds", rankedUp.transform);
		rankedUp.PerkIcons = Ui.Many(3, i => Ui.Image("PerkIcon", rankedUp.transform));
		// Each PerkText is created under the PerkIcon of the same index, so each of PerkIcon#1 to
		// PerkIcon#3 holds one Text.
		rankedUp.PerkText = Ui.Many(3, i => Ui.Text("Text", rankedUp.PerkIcons[i].transform));

		// Daily games
		PigGameController pigs = Panel<PigGameController>("PiggyPunchPanel", canvas);
		pigs.Panel = pigs.transform;
		pigs.Message = Ui.Text("Message", pigs.transform);
		pigs.CountdownText = Ui.Text("Countdown", pigs.transform);
		pigs.BackButton = Ui.Button("BackButton", pigs.transform);
		// Six Pig objects, each with a Piggy and a Thug image, both starting inactive, and a
		// Controller field pointing back at this panel's PigGameController.
		pigs.Pigs = Ui.Many(6, i => {
			PigController pig = Ui.Add<PigController>("Pig", pigs.transform);
			pig.Cop = Ui.Image("Piggy", pig.transform).gameObject;
			pig.Punk = Ui.Image("Thug", pig.transform).gameObject;
			pig.Cop.SetActive(false);
			pig.Punk.SetActive(false);
			pig.Controller = pigs;
			return pig;
		});
		VaultRaidController vault = game.VaultRaid = Panel<VaultRaidController>("VaultRaidPanel", canvas);
		vault.Parent = Ui.Node("Rewards", vault.transform);
		vault.BackButton = Ui.Button("BackButton", vault.transform);
		vault.CashReward = Ui.Image("CashReward", prefabs).gameObject.AddComponent<VaultRaidItemController>().transform;
		// The coins reward differs from the cash reward only in having Money set to false.
		VaultRaidItemController coins = Ui.Image("CoinsReward", prefabs).gameObject.AddComponent<VaultRaidItemController>();
		coins.Money = false;
		vault.CoinsReward = coins.transform;
		ReelsGameController reels = Panel<ReelsGameController>("ReelsPanel", canvas);
		// Fifteen reel images; integer division by 3 names them Reel0 to Reel4, three of each, so
		// i of 0 to 2 gives Reel0 and i of 12 to 14 gives Reel4.
		reels.ReelImages = Ui.Many(15, i => Ui.Image("Reel" + (i / 3), reels.transform));
		reels.SpinButton = Ui.Button("SpinButton", reels.transform);
		reels.BackButton = Ui.Button("BackButton", reels.transform);
		reels.FloaterText = Ui.Node("Floaters", reels.transform).transform;
		reels.BalanceText = Ui.Text("Balance", reels.transform);
		reels.WinningsText = Ui.Text("Winnings", reels.transform);

		// Notification: hidden until a message slides it in
		NotificationController notification = game.Notification = Ui.Node("Notification", canvas, false).AddComponent<NotificationController>();
		notification.Title = Ui.Text("Title", notification.transform);
		notification.Message = Ui.Text("Message", notification.transform);
		notification.Face = Ui.Image("Face", notification.transform);
	}
}
