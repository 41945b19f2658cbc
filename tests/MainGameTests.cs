/*
 * Exercises the main game by advancing time with Host.Run and Host.Frame: buying rackets, idle
 * income, unlocks, missions, rank-ups and powerups. Results are read from City, Data, ItemsManager
 * and the HUD texts. Tests set counts, cash and timers directly to reach a case instead of playing
 * it out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The main game joined up by GameController, GameUI, GameResources and GameGrid.
public class MainGameTests : GameTest
{
	static ItemController Racket(eItem item)
	{
		// Rows are numbered from 1 and eItem from 0, so Thug is row #1.
		return Find<ItemController>("Canvas/Rackets/Content/Item(Clone)#" + ((int)item + 1));
	}

	[Fact]
	public void BuyingRacketsCostsCashAndRaisesCountCpsAndUpgrades()
	{
		Host.Run(6);
		double cost = ItemsManager.GetItemCost((int)eItem.Thug, 0, 1);
		double cash = City.Cash;
		Racket(eItem.Thug).BuyPressed();

		Assert.Equal(cash - cost, City.Cash, 6);
		Assert.Equal("1", Text("Canvas/Rackets/Content/Item(Clone)#1/Count"));
		// The HUD is expected to show 0.1 a second for one Thug, not the 1 a second of a game with
		// no rackets.
		Assert.Equal("0.1 / sec", Text("Canvas/HUD/CPS"));

		cash = City.Cash;
		// The Hustler can't be afforded yet, so the press must change neither its count nor the
		// cash.
		Racket(eItem.Hustler).BuyPressed();
		Assert.Equal(0, City.ItemCounts[(int)eItem.Hustler]);
		Assert.Equal(cash, City.Cash);

		// Buying the twentieth Thug is expected to bring the first upgrade, which doubles the
		// rate: 20 × 0.1 × 2 = 4 a second.
		City.ItemCounts[(int)eItem.Thug] = 19;
		City.Cash = 1e6;
		Racket(eItem.Thug).BuyPressed();
		Assert.Equal(1, City.Upgrades[(int)eItem.Thug]);
		Assert.Equal("1", Text("Canvas/Rackets/Content/Item(Clone)#1/Upgrade"));
		Assert.Equal(0.1 * 2 * 20, ItemsManager.CalculateCPS(0), 6);

		// With ample cash, one Underboss is expected to raise the boss level to 1.
		City.Cash = 1e20;
		Racket(eItem.Underboss).BuyPressed();
		Assert.Equal(1, City.BossLevel);
	}

	[Fact]
	public void RacketUnlocksWithNotificationAndRespectOnceLifetimeCashReachesItsCost()
	{
		Host.Run(1);
		Assert.False(ItemsManager.IsItemUnlocked((int)eItem.Cleaner, 0));
		Assert.False(Racket(eItem.Cleaner).BuyButton.interactable);

		// Lifetime cash is set to the Cleaner's base cost, the point at which it is expected to
		// unlock on the next second of play.
		City.TotalCash = ItemsManager.GetItem((int)eItem.Cleaner).BaseCost;
		Host.Run(1);

		Assert.True(ItemsManager.IsItemUnlocked((int)eItem.Cleaner, 0));
		Assert.True(Racket(eItem.Cleaner).BuyButton.interactable);
		Assert.Equal("Unlocked new racket!", Text("Canvas/Notification/Title"));
		// Unlocking one racket is expected to give 3 respect.
		Assert.Equal(3, Data.Respect);
		Assert.True(Program.Find("Canvas/HUD/RacketsButton").GetComponent<Pulser>().enabled);
	}

	[Fact]
	public void IdleCashGrowsWithCpsAndFasterWithPowerups()
	{
		// Ten Hustlers give 10 a second. Dame Time is expected to make that 20, and Fast Forward
		// on top of it 100 in one second.
		City.ItemCounts[(int)eItem.Hustler] = 10;
		double cash = City.Cash;
		Host.Run(1);
		Assert.Equal(cash + 10, City.Cash, 3);

		Data.PowerupTimers[(int)ePowerupID.DameTime] = 100;
		cash = City.Cash;
		Host.Run(1);
		Assert.Equal(cash + 20, City.Cash, 3);

		Data.PowerupTimers[(int)ePowerupID.FastForward] = 100;
		cash = City.Cash;
		Host.Run(1);
		Assert.Equal(cash + 100, City.Cash, 3);
		// Each second of play takes one second off the powerup timer, so 100 becomes 99.
		Assert.Equal(99, Data.PowerupTimers[(int)ePowerupID.FastForward], 2);
		// The city's total cash and the lifetime cash are expected to stay equal.
		Assert.Equal(City.TotalCash, Data.LifetimeCash, 6);
	}

	[Fact]
	public void NewGameWithNoRacketsEarnsOneCashASecond()
	{
		double cash = City.Cash;
		Host.Run(2);
		Assert.Equal(cash + 2, City.Cash, 3);
		// The HUD formats cash with Utils.NumberToStringOnePoint, so the expected text is built
		// the same way.
		Assert.Equal(Utils.NumberToStringOnePoint(City.Cash), Text("Canvas/HUD/Cash"));
	}

	[Fact]
	public void MissionCompletesPaysNotifiesMovesOnAndShowsTheTutorialOnce()
	{
		Assert.Equal("Launder 20 loot.", Text("Canvas/HUD/Mission"));
		Assert.Equal("20 to go", Text("Canvas/HUD/MissionProgress"));

		City.LootCollected = 20;
		double cash = City.Cash;
		Host.Frame();

		Assert.Equal(1, City.CurrentMission);
		// The mission pays 10 into MissionsCash. City cash is only checked to rise by at least
		// that, because the frame also adds income.
		Assert.Equal(10, Data.MissionsCash);
		Assert.True(City.Cash >= cash + 10);
		Assert.Equal("Mission Complete", Text("Canvas/Notification/Title"));
		Assert.Equal("Launder 20 hot loot.", Text("Canvas/HUD/Mission"));
		// The missions tutorial opens after the first mission and, once dismissed, stays closed
		// after the second.
		Assert.True(Program.Find("Canvas/TutorialPanel/Missions").activeSelf);
		Assert.False(Program.Find("Canvas/TutorialPanel/Rackets").activeSelf);

		Find<TutorialController>("Canvas/TutorialPanel").DismissedPressed();
		City.HotLootCollected = 20;
		Host.Frame();
		Assert.Equal(2, City.CurrentMission);
		Assert.False(Program.Find("Canvas/TutorialPanel").activeSelf);

		Find<MissionPanelController>("Canvas/MissionPanel").SlideIn();
		Assert.Equal("Launder 2 counterfeit loot. Any yellow counterfeit star loot that you launder counts towards this mission.", Text("Canvas/MissionPanel/MissionText"));
	}

	[Fact]
	public void RankUpPaysDiamondsAndShowsWhatItUnlocks()
	{
		// 99 respect plus the 3 for unlocking the Cleaner is expected to reach Grunt in one second
		// of play, paying 5 diamonds.
		Data.Respect = 99;
		City.TotalCash = ItemsManager.GetItem((int)eItem.Cleaner).BaseCost;
		Host.Run(1);

		Assert.Equal((int)eRankType.Grunt, Data.Rank);
		Assert.Equal(5, Data.Coins);
		Assert.Equal("Grunt", Text("Canvas/HUD/Rank"));
		Assert.True(Program.Find("Canvas/RankedUpDialog").activeSelf);
		Assert.Equal("New rank is Grunt", Text("Canvas/RankedUpDialog/Rank"));
		Assert.Equal("Minigames Potty, Crossy", Text("Canvas/RankedUpDialog/Minigames"));
		Assert.Equal("Boss perk Good Suit", Text("Canvas/RankedUpDialog/PerkIcon#1/Text"));
	}

	[Fact]
	public void PowerupsPanelListsAndBuysWithDiamonds()
	{
		PowerupsPanelController panel = Find<PowerupsPanelController>("Canvas/PowerupsPanel");
		panel.SlideIn();
		Host.Frame();
		Assert.Equal(10, panel.Powerups.Count);
		Assert.Equal("Dame Time", panel.Powerups[0].Name.text);
		RiserController arrow = panel.Powerups[0].Arrow;
		// The arrow's bounce is narrowed to -10..10. After 3 seconds its y must stay in range,
		// with 1 unit of slack below, and its x must stay 0.
		arrow.Min = -10;
		arrow.Max = 10;
		Host.Run(3);
		Assert.InRange(arrow.transform.localPosition.y, -11, 10);
		Assert.Equal(0, arrow.transform.localPosition.x);

		// With too few diamonds, the use is refused, the shop opens and the Dame Time timer stays
		// 0.
		panel.Powerups[0].UsePressed();
		Assert.Equal("Not enough diamonds", Text("Canvas/Notification/Title"));
		Assert.True(Program.Find("Canvas/ShopPanel").activeSelf);
		Assert.Equal(0, Data.PowerupTimers[(int)ePowerupID.DameTime]);

		// 60 diamonds pay the price of 50 and leave 10, and the timer starts at 3600 seconds.
		Data.Coins = 60;
		panel.Powerups[0].UsePressed();
		Host.Frame();
		Assert.Equal(10, Data.Coins);
		Assert.Equal(3600, Data.PowerupTimers[(int)ePowerupID.DameTime], 0);
		Assert.True(panel.Powerups[0].Timer.gameObject.activeSelf);
	}
}
