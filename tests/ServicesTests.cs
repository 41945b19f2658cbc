/*
 * Exercises the online features through FB.Graph and the purchase layer: friend leaderboards, gift
 * and invite requests, screenshot sharing, the diamond shop, and backup and restore through a data
 * server. Tests seed FB.Graph lists or Data fields, press menu and panel buttons, run a frame so
 * pending callbacks finish, then check the graph's recorded calls (sent, photos, requests) and the
 * UI text.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Leaderboards, gifts, invites, the stats share, the shop, backup and restore.
public class ServicesTests : GameTest
{
	static MenuPanelController Menu { get { return Find<MenuPanelController>("Canvas/MenuPanel"); } }
	/// <summary>
	/// Board and Shop get a clone index appended, as in Shop + 2 for the second shop item.
	/// </summary>
	const string Board = "Canvas/LeaderboardPanel/Content/LeaderboardItem(Clone)#";
	const string Shop = "Canvas/ShopPanel/Content/ShopItem(Clone)#";

	[Fact]
	public void LeaderboardPostsLifetimeCashAndRanksThePlayerAmongFriends()
	{
		// Friend scores use the same packed form the game posts, a small field shifted left by 22
		// with a value in the low bits; the trailing comments give how each row displays.
		FB.Graph.friends[0].score = (7 << 22) | 500000;   // 20 million
		FB.Graph.friends[1].score = (3 << 22) | 1250000;  // 5,000
		Data.LifetimeCash = 1234567;

		Menu.LeaderboardsButtonPressed();
		Host.Frame();

		// The posted score puts 6 above bit 22 and LifetimeCash shifted right by 2 (1234567 >> 2 =
		// 308641) below it; rows then rank the player second, shown as 1.235 million.
		Assert.Equal((6 << 22) | (1234567 >> 2), FB.Graph.me.score);
		string[] rows = Enumerable.Range(1, 3).Select(i => Text(Board + i + "/Position") + " " + Text(Board + i + "/Name") + " " + Text(Board + i + "/Score")).ToArray();
		Assert.Equal(new[] { "1st Sonny 20 million", "2nd Vito 1.235 million", "3rd Fredo 5,000" }, rows);
		// The icon sprite is named after the friend's picture address.
		Assert.Equal("http://pics.example/100.png", Find<Image>(Board + "2/Icon").sprite.name);
	}

	[Fact]
	public void AcceptingAFreeGameDeletesTheRequestOpensTheVaultRaidAndNotifies()
	{
		Assert.Equal("1", Text("Canvas/HUD/Gifts"));
		Menu.GiftsButtonPressed();
		Host.Frame();
		Assert.Equal("Sonny", Text("Canvas/RequestsPanel/Content/RequestItem(Clone)/Name"));
		// The request is removed before accepting, so accepting does nothing: no vault raid and
		// the gift count stays 1. It is then put back.
		FBRequest request = FB.Graph.requests[0];
		FB.Graph.requests.Clear();
		Find<RequestItemController>("Canvas/RequestsPanel/Content/RequestItem(Clone)").AcceptPressed();
		Assert.False(Program.Find("Canvas/VaultRaidPanel").activeSelf);
		Assert.Equal("1", Text("Canvas/HUD/Gifts"));
		FB.Graph.requests.Add(request);

		Find<RequestItemController>("Canvas/RequestsPanel/Content/RequestItem(Clone)").AcceptPressed();
		Host.Frame();

		// A successful accept deletes the request, empties the list, opens a 28-item vault raid,
		// notifies and zeroes the gift count.
		Assert.Empty(FB.Graph.requests);
		Assert.Empty(Program.Find("Canvas/RequestsPanel/Content").transform.Cast<Transform>());
		Assert.True(Program.Find("Canvas/VaultRaidPanel").activeSelf);
		Assert.Equal(28, Program.Find("Canvas/VaultRaidPanel/Rewards").transform.childCount);
		Assert.Equal("Sonny sent you a free game!", Text("Canvas/Notification/Message"));
		Assert.Equal("0", Text("Canvas/HUD/Gifts"));
	}

	[Fact]
	public void BoostIsSentOnceThenWaitsFourHours()
	{
		RequestsPanelController requests = Find<RequestsPanelController>("Canvas/RequestsPanel");
		Menu.GiftsButtonPressed();
		requests.SendBoostPressed();
		Assert.Equal(new[] { "200", "300" }, FB.Graph.sent.Where(r => r.data == "freegame1").Select(r => r.to));

		// LastGift is whole hours since a fixed epoch; with 0 or 3 hours ago the button reads Send
		// Soon and is disabled, and with 4 it reads Send Boost and works.
		int hours = (int)(DateTime.Now - new DateTime(2017, 1, 1)).TotalHours;
		foreach (int ago in new[] { 0, 3, 4 })
		{
			// The panel is closed and reopened each time so it reads the new LastGift when
			// opening.
			requests.BackPressed();
			Data.LastGift = hours - ago;
			Menu.GiftsButtonPressed();
			Assert.Equal(ago >= 4, requests.GiftButton.interactable);
			Assert.Equal(ago >= 4 ? "Send Boost" : "Send Soon", requests.GiftButtonText.text);
		}
	}

	[Fact]
	public void InviteSendsAnAppRequestToTheFriends()
	{
		Menu.InviteButtonPressed();
		Host.Frame();
		Assert.Equal(new[] { "200", "300" }, FB.Graph.sent.Where(r => r.data == "invite").Select(r => r.to));
		Assert.Equal("Invite sent", Text("Canvas/Notification/Title"));
	}

	[Fact]
	public void ScreenShotIsPostedOnlyWhenConfirmed()
	{
		StatsPanelController stats = Find<StatsPanelController>("Canvas/StatsPanel");
		Menu.StatsButtonPressed();
		// Sharing opens a confirm dialog; cancelling closes it and posts no photo.
		stats.ShareScreenshot();
		stats.CancelPressed();
		Assert.False(stats.ConfirmDialog.activeSelf);
		Assert.Empty(FB.Graph.photos);

		stats.ShareScreenshot();
		stats.ConfirmPressed();
		Assert.Single(FB.Graph.photos);
		Assert.Equal("The screen shot was successfully shared.", stats.Message.text);
		Assert.True(stats.OkButton.activeSelf && !stats.ConfirmButton.activeSelf);
	}

	[Fact]
	public void ShopListsThePacksAndAnUnpaidPurchaseAddsNothing()
	{
		Menu.ShopButtonPressed();
		Host.Frame();
		// Items #2 to #6 are the diamond packs; item #1 is not a pack.
		string[] packs = Enumerable.Range(2, 5).Select(i => Text(Shop + i + "/Name") + " " + Text(Shop + i + "/Price")).ToArray();
		Assert.Equal(new[] { "100 Diamonds $0.99", "300 Diamonds $1.99", "1,000 Diamonds $3.99", "5,000 Diamonds $9.99", "10,000 Diamonds $14.99" }, packs);

		// Payments are declined by default, so buying adds no diamonds and logs the decline.
		Find<ShopItemController>(Shop + "2").BuyPressed();
		Host.Frame();
		Assert.Equal(0, Data.Coins);
		Assert.Contains("payment declined", Log);
	}

	[Fact]
	public void PaidPurchaseAndWatchedAdAddTheirDiamonds()
	{
		Menu.ShopButtonPressed();
		try
		{
			// The flag is static, so the finally block turns it off again even if the purchase
			// throws; otherwise later tests would see payments accepted.
			UnityPurchasing.PaymentsAcceptedForTests = true;
			Find<ShopItemController>(Shop + "4").BuyPressed();
		}
		finally
		{
			UnityPurchasing.PaymentsAcceptedForTests = false;
		}
		// Item #4 gives 1,000 diamonds and item #1 gives 5, totalling 1005.
		Find<ShopItemController>(Shop + "1").BuyPressed();
		Host.Frame();

		Assert.Equal(1005, Data.Coins);
		Assert.Equal("1005", Text("Canvas/ShopPanel/Balance"));
		Assert.Equal("1005", Text("Canvas/HUD/Diamonds"));
	}

	[Fact]
	public void BackupIsRestoredOverTheGame()
	{
		Data.Coins = 42;
		Menu.BackupButtonPressed();
		Host.Frame();
		Assert.Equal("Your game has been backed up.", Text("Canvas/Notification/Message"));

		Data.Coins = 7;
		Menu.RestoreButtonPressed();
		Host.Frame();

		Assert.Equal(42, Data.Coins);
		Assert.Equal("42", Text("Canvas/HUD/Diamonds"));
		Assert.Equal("Your game has been restored.", Text("Canvas/Notification/Message"));
		// Coins still read 42 in a new session, so the restore was saved, not just shown.
		NewSession();
		Assert.Equal(42, Data.Coins);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RestoreWithoutAGoodBackupChangesNothing(bool tampered)
	{
		// A unique id means no backup exists yet for the untampered case.
		FB.Graph.me.id = "t" + Guid.NewGuid().ToString("N");
		if (tampered)
		{
			Data.Coins = 42;
			byte[] data = Archon.Instance.GetGameDataBytes();
			// The header is the id and two hex digits of the data bytes' sum plus one; bytes
			// summing to 300 give 301 & 0xFF = 45, written 2D.
			byte[] bytes = Encoding.UTF8.GetBytes("sig" + FB.Graph.me.id + "#" + ((data.Sum(b => b) + 1) & 0xFF).ToString("X2")).Concat(data).ToArray();
			// Each byte is XORed with 1 to 8 in turn, repeating every eight bytes.
			for (int i = 0; i < bytes.Length; i++)
				bytes[i] ^= (byte)(i % 8 + 1);
			string body = Uri.EscapeDataString(Convert.ToBase64String(bytes));
			using (var client = new HttpClient())
				Assert.True(client.Send(new HttpRequestMessage(HttpMethod.Post, DataServerUrl) { Content = new StringContent(body) }).IsSuccessStatusCode);
		}
		// The restore must leave these 7 coins as they are.
		Data.Coins = 7;

		Menu.RestoreButtonPressed();
		Host.Frame();

		Assert.Equal(7, Data.Coins);
		Assert.Equal("There is no backup to restore. Your game has not changed.", Text("Canvas/Notification/Message"));
	}
}
