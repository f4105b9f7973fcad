// Tests: the store's jobs by taps (a role bought in the barrack, its preview, goods bought in the store, a level-up's unlocked goods, the expiring items' notice).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The store's jobs by taps: the seed's veteran buys a role (once more with too little money),
/// previews it and buys goods, which the depot lists; the seed's buddy, poor and holding an item about to expire, is
/// told of it after the login, is refused in the store and reaches a rank that unlocks goods.
/// </summary>
public class StoreTests
{
	/// <summary>
	/// Root of every tapped path and screen line; each line read from the screen is a path, a colon
	/// and the shown text.
	/// </summary>
	const string UI = "/MainUI/UIAnchor";
	const string Purchase = UI + "/RolePurchase";

	/// <summary>
	/// Starts a server, logs in as the veteran or, with buddy set, as the buddy, and runs the job;
	/// the finally stops the server even when an assertion or the login throws, so each test begins
	/// with a fresh server.
	/// </summary>
	static void Test(Action<GameServer.Server, Example.Host> job, bool buddy = false)
	{
		var server = StartTests.StartServer();
		try
		{
			job(server, buddy ? LogInAsBuddy() : StartTests.LogInAsVeteran());
		}
		finally
		{
			server.Stop();
		}
	}

	// the login as the seed's buddy, to the lobby, where the expiring items' notice shows first (once a
	// day on a device: each test's device is new)
	static Example.Host LogInAsBuddy()
	{
		var host = StartTests.LogIn("buddy");
		StartTests.RunUntil(host, () => GameObject.Find("MainWindow") != null && GameObject.Find(UI + "/TimeLimitItem/List/Item(Clone)") != null);
		return host;
	}

	static void OpenRanger(Example.Host host)
	{
		host.Execute("tap " + UI + "/MainWindow/DailyTask");
		// The barrack opens on a role list that fills later, so the tap on a row waits for the
		// first row to exist.
		StartTests.RunUntil(host, () => GameObject.Find(UI + "/BarrackWindow/Roles/Item(Clone)") != null);
		host.Execute("tap " + UI + "/BarrackWindow/Roles/Item(Clone)[2]");
		// Ranger is the row the buy test later reads back through GetChild(2).
		StartTests.RunUntil(host, () => host.ScreenLines().Contains(Purchase + "/Human/Name: Ranger"));
	}

	[Fact]
	public void BuysRoleThenIsRefusedWithTooLittle()
	{
		Test((server, host) => {
			// Single throws unless the server's shop has exactly one actor with id 102.
			var offer = server.state.shop.actors.Single(a => a.id == 102);
			var veteran = server.state.FindRole("Veteran");
			// The client's gold before the buy is the baseline for both the client and the server
			// checks below.
			int gold = UserManager.userInfo.gold;
			OpenRanger(host);
			// The panel's price is the offer's gem cost, and the same number is later taken from
			// the gold balance.
			Assert.Contains(Purchase + "/Human/Price: " + offer.cost.gem, host.ScreenLines());
			Assert.False(EquipManager.IsOwnedActor(102));

			host.Execute("tap " + Purchase + "/Buy");
			// The buy is asynchronous, so the test polls until the client records the role as
			// owned.
			StartTests.RunUntil(host, () => EquipManager.IsOwnedActor(102));
			Assert.Equal(gold - offer.cost.gem, UserManager.userInfo.gold);
			Assert.Contains(Purchase + "/Buy/Label: Buy", host.ScreenLines());
			host.Execute("tap " + Purchase + "/Back");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/BarrackWindow/Roles/Item(Clone)") != null);
			// Reads the third row of the list directly to check its name and its owned marker.
			var row = GameObject.Find(UI + "/BarrackWindow/Roles").transform.GetChild(2).GetComponent<RoleListItem>();
			Assert.Equal("Ranger", row.roleName.text);
			Assert.True(row.owned.activeSelf);

			// the rest is less than the price: the code refuses before asking the server
			Assert.True(veteran.gold < offer.cost.gem);
			host.Execute("tap " + UI + "/BarrackWindow/Roles/Item(Clone)[2]");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(Purchase + "/Human/Name: Ranger"));
			host.Execute("tap " + Purchase + "/Buy");
			// No state change is expected, so a fixed wait gives a stray server reply time to
			// arrive before the balances are checked.
			host.Wait(1);
			Assert.Equal(gold - offer.cost.gem, UserManager.userInfo.gold);
			// The server's record still holds the reduced balance, so the refused tap charged
			// nothing.
			Assert.Equal(gold - offer.cost.gem, veteran.gold);
		});
	}

	[Fact]
	public void PreviewsRoleAndCloses()
	{
		Test((server, host) => {
			const string modal = UI + "/Exhibition";
			OpenRanger(host);
			host.Execute("tap " + Purchase + "/Human/View");
			// The modal counts as ready only once its weapon list shows Rifle.
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(modal + "/Weapons/List/Item(Clone)/Name: Rifle"));
			var screen = host.ScreenLines();
			Assert.Contains(modal + "/Name: Ranger", screen);
			Assert.Contains(modal + "/State: Not owned", screen);
			Assert.Contains(modal + "/Head/Title: " + TextPool.GetConcept(99), screen);
			// The purchase panel is hidden while the modal is open and returns once it closes.
			Assert.DoesNotContain(screen, line => line.StartsWith(Purchase));

			host.Execute("tap " + modal + "/Close");
			screen = host.ScreenLines();
			Assert.DoesNotContain(screen, line => line.StartsWith(modal));
			Assert.Contains(Purchase + "/Human/Name: Ranger", screen);
		});
	}

	[Fact]
	public void BuysGoodsIntoDepot()
	{
		Test((server, host) => {
			const string store = UI + "/ShopWindow";
			// Shop entries 1 to 3 are the supply, the card and the scope, each with an item id and
			// a gold price.
			var supply = GameData.instance.getShop(1);
			var card = GameData.instance.getShop(2);
			var scope = GameData.instance.getShop(3);
			int money = UserManager.GetMoney();
			// The indexer throws if the veteran holds no supply item, so the seed must include
			// one, while the card must not be held yet.
			int supplies = DepotManager.packageItems[supply.itemId].subcount;
			Assert.False(DepotManager.packageItems.ContainsKey(card.itemId));
			host.Execute("tap " + UI + "/Toolbar/Shop");
			// Buy acts on the list's selection, so the test waits until the store window has one.
			StartTests.RunUntil(host, () => GameObject.Find(store) != null && GameObject.Find(store).GetComponent<StoreWindow>().list.selectedData != null);

			host.Execute("tap " + store + "/List/Item(Clone)[2]");
			host.Execute("tap " + store + "/Buy");
			StartTests.RunUntil(host, () => DepotManager.packageItems.ContainsKey(card.itemId));
			host.Execute("tap " + store + "/List/Item(Clone)[1]");
			host.Execute("tap " + store + "/Buy");
			// Supplies already held are stacked, so buying more raises the count by one rather
			// than adding an entry.
			StartTests.RunUntil(host, () => DepotManager.packageItems[supply.itemId].subcount == supplies + 1);
			// Money polls separately because it may update after the depot; with 1000 money, a
			// supply at 50 and a card at 200, it must reach 750.
			StartTests.RunUntil(host, () => UserManager.GetMoney() == money - supply.gold - card.gold);
			Assert.Contains(UI + "/UserBar/Money: " + (money - supply.gold - card.gold), host.ScreenLines());
			// The card is held with a positive desttime, unlike the stacked supply.
			Assert.True(DepotManager.packageItems[card.itemId].desttime > 0);

			// each under the depot's goods tab
			host.Execute("tap " + store + "/List/Item(Clone)[3]");
			host.Execute("tap " + store + "/Buy");
			StartTests.RunUntil(host, () => DepotManager.packageItems.ContainsKey(scope.itemId));
			host.Execute("tap " + UI + "/Toolbar/Depot");
			host.Execute("tap " + UI + "/DepotWindow/Toolbar/Ammo");
			// Waits for the last good bought, then checks all three names on the same screen.
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/DepotWindow/List/Item(Clone)/Name: Night scope"));
			var screen = host.ScreenLines();
			foreach (var good in new[] { supply, card, scope })
				Assert.Contains(UI + "/DepotWindow/List/Item(Clone)/Name: " + GameData.instance.getItem(good.itemId).name, screen);
		});
	}

	[Fact]
	public void RefusesGoodsWithTooLittleMoney()
	{
		Test((server, host) => {
			const string store = UI + "/ShopWindow";
			var buddy = server.state.FindRole("Buddy");
			int items = DepotManager.packageItems.Count;
			// The buddy's login leaves the expiring items' notice open over the lobby, so it is
			// closed first.
			host.Execute("tap " + UI + "/TimeLimitItem/Close");
			host.Execute("tap " + UI + "/Toolbar/Shop");
			StartTests.RunUntil(host, () => GameObject.Find(store) != null && GameObject.Find(store).GetComponent<StoreWindow>().list.selectedData != null);
			// Buy uses the default selection, and the buddy cannot afford even shop entry 1.
			Assert.True(UserManager.GetMoney() < GameData.instance.getShop(1).gold);

			host.Execute("tap " + store + "/Buy");
			// The refusal text shows at once, with no wait, because no server round trip comes
			// first.
			Assert.Contains(UI + "/Callboard/Label: " + TextPool.Get(31), host.ScreenLines());
			host.Wait(1);
			// The server still holds the buddy's seeded 100 money and the depot gained nothing.
			Assert.Equal(100, buddy.money);
			Assert.Equal(items, DepotManager.packageItems.Count);
		}, true);
	}

	[Fact]
	public void LevelUpShowsUnlockedGoods()
	{
		Test((server, host) => {
			var buddy = server.state.FindRole("Buddy");
			int rank = UserManager.userInfo.pro.rank;
			host.Execute("tap " + UI + "/TimeLimitItem/Close");
			// An announcement also covers the lobby for the buddy and must be closed before the
			// barrack can be tapped.
			host.Execute("tap " + UI + "/Annoncement/Close");
			host.Execute("tap " + UI + "/MainWindow/DailyTask");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/BarrackWindow/Tasks/List/Item(Clone)/Obtain") != null);
			// Claiming the first task's reward gives enough experience for one rank.
			host.Execute("tap " + UI + "/BarrackWindow/Tasks/List/Item(Clone)/Obtain");
			// the level-up notice first, then the goods that unlock at the new rank
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/LevelUp/Rank: " + (rank + 1)));
			host.Execute("tap " + UI + "/LevelUp/Confirm");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/UnlockItem/Name: Night scope"));
			Assert.Equal(rank + 1, UserManager.userInfo.pro.rank);
			Assert.Equal(rank + 1, buddy.rank);
			// Shop entry 3 unlocks at exactly the new rank, which is why the unlock notice names
			// Night scope.
			Assert.Equal(rank + 1, GameData.instance.getShop(3).unlockLevel);

			host.Execute("tap " + UI + "/UnlockItem/GoShop");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/StoreWindow/List/Item(Clone)/Name: Night scope"));
		}, true);
	}

	[Fact]
	public void ShowsExpiringItemAfterLogin()
	{
		Test((server, host) => {
			const string notice = UI + "/TimeLimitItem";
			// Item 1002 is the buddy's expiring card; the indexer throws if it is missing.
			var item = DepotManager.packageItems[1002];
			var screen = host.ScreenLines();
			Assert.Contains(notice + "/List/Item(Clone)/Name: Exp card", screen);
			// The remaining time changes from run to run, so only the start of the line is
			// compared.
			Assert.Contains(screen, line => line.StartsWith(notice + "/List/Item(Clone)/Remain: " + TextPool.Get(508, string.Empty)));
			// The left time must fall between 1 and 3600 * 23 = 82800.
			Assert.InRange(ActivityManager.GetLeftTime(item.desttime), 1, 3600 * 23);

			// buy again: the store that sells it
			host.Execute("tap " + notice + "/Buy");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/StoreWindow/List/Item(Clone)/Name: Exp card"));
			// Following the notice to the store closes the notice.
			Assert.DoesNotContain(host.ScreenLines(), line => line.StartsWith(notice));
		}, true);
	}
}
