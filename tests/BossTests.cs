/*
 * Drives the boss panel, the perk panel and BossManager inside the game that GameTest starts, then
 * reads the results from UI texts, City and Data. Each test starts from a new save, so it sets
 * underboss counts, diamonds and rank directly to reach a case, then presses the panel buttons.
 * Perks are owned for city index 0.
 */
using UnityEngine;
using Xunit;

// The boss panel, managers and boss perks.
public class BossTests : GameTest
{
	/// <summary>
	/// Looked up again on every use, so they still resolve after Restart rebuilds the scene.
	/// </summary>
	static BossPanelController BossPanel { get { return Find<BossPanelController>("Canvas/BossPanel"); } }
	static PerkBossPanelController PerkPanel { get { return Find<PerkBossPanelController>("Canvas/PerkBossPanel"); } }

	[Fact]
	public void BossPanelShowsTheBossHiredWithTheUnderbossAndThePerks()
	{
		BossPanel.SlideIn();
		Assert.StartsWith("No boss in New York", Text("Canvas/BossPanel/Boss"));
		Assert.Equal("Pocket Cop: Not Owned", Text("Canvas/BossPanel/Perk#1"));
		Assert.Equal("Good Suit: Locked", Text("Canvas/BossPanel/Perk#3"));

		// The underboss count is expected to act as the boss level: two underbosses make the
		// header read level 2.
		City.ItemCounts[(int)eItem.Underboss] = 2;
		BossManager.OwnPerk(eBossPerk.PocketCop, 0);
		BossPanel.UpdateUI();
		Assert.Equal("Boss of New York, level 2", Text("Canvas/BossPanel/Boss"));
		Assert.Equal("Pocket Cop: Owned", Text("Canvas/BossPanel/Perk#1"));
		Assert.Equal(1, BossManager.GetBossOwnedCount());
	}

	[Fact]
	public void ChoosingAManagerFromTheFriendsMakesThemTheCitysManager()
	{
		BossPanel.SlideIn();
		BossPanel.ManagerPressed();
		// One frame is run so the rows the manager panel builds are there before they are read.
		Host.Frame();
		Assert.True(Program.Find("Canvas/ManagerPanel").activeSelf);
		Assert.Equal("Sonny", Text("Canvas/ManagerPanel/Content/ManagerItem(Clone)#1/Name"));
		Assert.Equal("Fredo", Text("Canvas/ManagerPanel/Content/ManagerItem(Clone)#2/Name"));
		Assert.Equal(2, Program.Find("Canvas/ManagerPanel/Content").transform.childCount);

		Find<ManagerItemController>("Canvas/ManagerPanel/Content/ManagerItem(Clone)#2").Tapped();
		Assert.Equal("300", City.ManagerID);
		Assert.False(Program.Find("Canvas/ManagerPanel").activeSelf);
		Assert.Equal("Fredo", Text("Canvas/BossPanel/ManagerName"));

		// Restart keeps the save folder, so the chosen manager must survive a save and reload.
		Restart();
		BossPanel.SlideIn();
		Assert.Equal("Fredo", Text("Canvas/BossPanel/ManagerName"));
	}

	[Fact]
	public void BuyingABossPerkNeedsABossAndDiamondsAndTakesEffect()
	{
		BossPanel.SlideIn();
		BossPanel.PerkPressed((int)eBossPerk.PocketCop);
		Assert.Equal("Not Owned", Text("Canvas/PerkBossPanel/Status"));

		// Three presses check the buy rules in turn: no boss, then too few diamonds, which also
		// opens the shop, then a paid purchase.
		PerkPanel.BuyPressed();
		Assert.Equal("Need a boss", Text("Canvas/Notification/Title"));

		City.ItemCounts[(int)eItem.Underboss] = 1;
		PerkPanel.BuyPressed();
		Assert.Equal("Not enough diamonds", Text("Canvas/Notification/Title"));
		Assert.True(Program.Find("Canvas/ShopPanel").activeSelf);

		City.ItemCounts[(int)eItem.BentCop] = 1;
		// The rate is read before buying so Pocket Cop's effect can be checked as a doubling of
		// Bent Cop's rate.
		double cps = ItemsManager.GetItemCPS((int)eItem.BentCop, 0);
		// Ten diamonds is exactly the price, so the balance is expected to fall to zero.
		Data.Coins = 10;
		PerkPanel.BuyPressed();
		Assert.Equal(0, Data.Coins);
		Assert.Equal("Owned", Text("Canvas/PerkBossPanel/Status"));
		Assert.Equal(1, Data.TotalPerks);
		Assert.Equal(cps * 2, ItemsManager.GetItemCPS((int)eItem.BentCop, 0), 6);
	}

	[Fact]
	public void LockedPerkNamesThePreviousPerkAndTheRank()
	{
		BossPanel.PerkPressed((int)eBossPerk.GoodSuit);
		Assert.Equal("Locked", Text("Canvas/PerkBossPanel/Status"));
		// Good Suit needs both Moll Effect and Grunt rank, and meeting both turns Locked into Not
		// Owned.
		Assert.Equal("- Own Moll Effect boss perk.\n- Get Grunt rank.", Text("Canvas/PerkBossPanel/UnlockRequirements"));
		Assert.False(Program.Find("Canvas/PerkBossPanel/BuyButton").activeSelf);

		BossManager.OwnPerk(eBossPerk.MollEffect, 0);
		Data.Rank = (int)eRankType.Grunt;
		BossPanel.PerkPressed((int)eBossPerk.GoodSuit);
		Assert.Equal("Not Owned", Text("Canvas/PerkBossPanel/Status"));
	}

	[Fact]
	public void PerkEffectsReachDiscountCashAndRespect()
	{
		// The cost is read before the perks, so Good Suit and Fancy Shoes together are expected to
		// cut a cost c to 0.9c.
		double cost = ItemsManager.GetItemCost((int)eItem.Thug, 0, 1);
		BossManager.OwnPerk(eBossPerk.GoodSuit, 0);
		BossManager.OwnPerk(eBossPerk.FancyShoes, 0);
		Assert.Equal(cost * 0.9, ItemsManager.GetItemCost((int)eItem.Thug, 0, 1), 4);

		City.ItemCounts[(int)eItem.Hustler] = 1;
		BossManager.OwnPerk(eBossPerk.Overtime, 0);
		// One Hustler alone earns 1.0 a second, and Overtime is expected to raise that by a tenth
		// to 1.1.
		Assert.Equal(1.1, ItemsManager.CalculateCPS(0), 6);

		BossManager.OwnPerk(eBossPerk.MollEffect, 0);
		// 1.0 respect for unlocking an item is expected to become 1.25 with Moll Effect owned.
		RanksManager.GainRespect(eRespectType.UnlockItem, 0, 1.0f);
		Assert.Equal(1.25f, Data.Respect);
	}
}
