// Tests: recharge (billing never pays), the honour exchange, the recharge prompt of an unaffordable draw and the VIP packs, by taps as the seed's veteran.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The money and VIP screens by taps, as the seed's veteran: the recharge window's offers and an order
/// that is never paid, the honour exchange (and its refusal), a draw the role can't pay leading to the
/// exchange, and the VIP dialog's packs bought by a role whose level allows it and refused to one whose
/// level doesn't.
/// </summary>
public class RechargeTests
{
	const string UI = "/MainUI/UIAnchor";
	const string Win = UI + "/RechargeWindow";

	/// <summary>The job as the veteran, whose server state seed changes first.</summary>
	static void Test(Action<GameServer.Role> seed, Action<GameServer.Server, Example.Host> job)
	{
		var server = StartTests.StartServer();
		try
		{
			seed(server.state.FindRole("Veteran"));
			job(server, StartTests.LogInAsVeteran());
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void RechargeOrderLeavesGems()
	{
		Test(r => { }, (server, host) => {
			var veteran = server.state.FindRole("Veteran");
			int gems = UserManager.GetGem();
			// what a gem purchase the role can't pay opens (the store's CanBuy): the prompt's No closes it
			RechargeManager.ShowRechargeWindow(false);
			Assert.Contains(UI + "/GoRecharge/Content: " + TextPool.Get(212), host.ScreenLines());
			host.Execute("tap " + UI + "/GoRecharge/No");
			Assert.Null(GameObject.Find(UI + "/GoRecharge"));

			host.Execute("tap " + UI + "/MainWindow/FirstCharge");
			StartTests.RunUntil(host, () => GameObject.Find(Win + "/Recharge/List").transform.childCount == 3);
			var screen = host.ScreenLines();
			foreach (var cash in server.state.shop.cashs)
			{
				Assert.Contains(Win + "/Recharge/List/Item(Clone)/Value: " + cash.gold, screen);
				Assert.Contains(Win + "/Recharge/List/Item(Clone)/Price: " + cash.needrmb / 100, screen);
			}

			long order = server.state.nextOrder;
			host.Execute("tap " + Win + "/Recharge/List/Item(Clone)/Buy");
			StartTests.RunUntil(host, () => server.state.nextOrder == order + 1);
			host.Wait(2);
			Assert.Equal(gems, UserManager.GetGem());
			Assert.Equal(gems, veteran.gold);
			Assert.Contains(UI + "/UserBar/Gem: " + gems, host.ScreenLines());
		});
	}

	[Fact]
	public void PaidOrderRaisesVipLevel()
	{
		Test(r => { }, (server, host) => {
			var cash = server.state.shop.cashs.First();
			int gems = UserManager.GetGem();
			int level = RechargeData.vipLevelCurrent;
			host.Execute("tap " + UI + "/MainWindow/FirstCharge");
			StartTests.RunUntil(host, () => GameObject.Find(Win + "/Recharge/List/Item(Clone)/Buy") != null);
			long order = server.state.nextOrder;
			host.Execute("tap " + Win + "/Recharge/List/Item(Clone)/Buy");
			StartTests.RunUntil(host, () => server.state.nextOrder == order + 1);

			// billing never pays: the test's own call pays the order
			server.game.PayOrder(order);
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/VipLevelUp") != null);
			var screen = host.ScreenLines();
			Assert.Contains(UI + "/VipLevelUp/Before: " + level, screen);
			Assert.Contains(UI + "/VipLevelUp/After: " + (level + 1), screen);
			Assert.Contains(UI + "/VipLevelUp/Gold: +" + GameData.instance.GetVip(level + 1).gold + "%", screen);
			Assert.Contains(UI + "/UserBar/Gem: " + (gems + cash.gold + cash.giftgold), screen);

			host.Execute("tap " + UI + "/VipLevelUp/Check");
			Assert.Contains(UI + "/CheckVip/Level: " + (level + 1), host.ScreenLines());
		});
	}

	[Fact]
	public void ExchangesHonorThenRefusesWithTooFewGems()
	{
		Test(r => r.gold = 15, (server, host) => {
			var row = server.state.shop.honors.First();
			int honor = UserManager.GetHornor();
			host.Execute("tap " + UI + "/MainWindow/FirstCharge");
			StartTests.RunUntil(host, () => GameObject.Find(Win + "/Tabs/Honor") != null);
			host.Execute("tap " + Win + "/Tabs/Honor");
			StartTests.RunUntil(host, () => GameObject.Find(Win + "/Honor/List/Item(Clone)/Buy") != null);
			Assert.Null(GameObject.Find(Win + "/Recharge/List"));

			host.Execute("tap " + Win + "/Honor/List/Item(Clone)/Buy");
			StartTests.RunUntil(host, () => UserManager.GetHornor() == honor + row.honor);
			var screen = host.ScreenLines();
			Assert.Contains(UI + "/UserBar/Gem: " + (15 - row.gem), screen);
			Assert.Contains(UI + "/UserBar/Honor: " + (honor + row.honor), screen);
			Assert.Contains(UI + "/Callboard/Label: " + TextPool.Get(156), screen);

			// 5 gems left: the client refuses the exchange and asks the server nothing
			host.Execute("tap " + Win + "/Honor/List/Item(Clone)/Buy");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/Callboard/Label: " + TextPool.Get(155)));
			Assert.Equal(15 - row.gem, UserManager.GetGem());
			Assert.Equal(honor + row.honor, server.state.FindRole("Veteran").diamond);
		});
	}

	[Fact]
	public void UnaffordableDrawLeadsToHonorExchange()
	{
		Test(r => r.diamond = 50, (server, host) => {
			host.Execute("tap " + UI + "/MainWindow/Gacha");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/GachaWindow/Common/Draw10") != null);
			host.Execute("tap " + UI + "/GachaWindow/Common/Draw10");
			Assert.Contains(UI + "/ConfirmBox/Content: " + TextPool.Get(637), host.ScreenLines());

			host.Execute("tap " + UI + "/ConfirmBox/Yes");
			StartTests.RunUntil(host, () => GameObject.Find(Win + "/Honor/List/Item(Clone)") != null);
			Assert.Same(WindowMgr.GetWindow("RechargeWindow"), WindowMgr.current);
			Assert.Null(GameObject.Find(UI + "/ConfirmBox"));
			Assert.Contains(Win + "/Honor/List/Item(Clone)/Value: " + server.state.shop.honors.First().honor, host.ScreenLines());
		});
	}

	[Fact]
	public void VipPackBoughtByLevelAllowingItOnly()
	{
		const string packs = UI + "/VipPackList/List/Item(Clone)";
		// the VIP dialog from the recharge window, back to VIP 1's tier and its pack list
		Action<Example.Host, int> openPacks = (host, level) => {
			host.Execute("tap " + UI + "/MainWindow/FirstCharge");
			StartTests.RunUntil(host, () => GameObject.Find(Win + "/Vip/Check") != null);
			host.Execute("tap " + Win + "/Vip/Check");
			Assert.Contains(UI + "/CheckVip/Level: " + level, host.ScreenLines());
			for (int l = level; l > 1; l--)
				host.Execute("tap " + UI + "/CheckVip/Prev");
			for (int l = level; l < 1; l++)
				host.Execute("tap " + UI + "/CheckVip/Next");
			Assert.Contains(UI + "/CheckVip/Level: 1", host.ScreenLines());
			host.Execute("tap " + UI + "/CheckVip/Pack/Buy");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(packs + "/Title: VIP 1 pack"));
		};

		Test(r => { }, (server, host) => {
			var veteran = server.state.FindRole("Veteran");
			var gift = server.state.shop.vipGifts.Single(g => g.id == 1);
			int gems = UserManager.GetGem();
			openPacks(host, veteran.vip);
			Assert.True(GameObject.Find(packs + "/Buy").GetComponent<UIButton>().isEnabled);
			host.Execute("tap " + packs + "/Buy");
			StartTests.RunUntil(host, () => UserManager.GetGem() == gems - gift.cost.gem);
			Assert.Contains(gift.id, veteran.vipGifts);
			Assert.False(GameObject.Find(packs + "/Buy").GetComponent<UIButton>().isEnabled);
		});

		Test(r => r.vip = 0, (server, host) => {
			int gems = UserManager.GetGem();
			openPacks(host, 0);
			Assert.False(GameObject.Find(packs + "/Buy").GetComponent<UIButton>().isEnabled);
			host.Execute("tap " + packs + "/Buy");
			host.Wait(1);
			Assert.Equal(gems, UserManager.GetGem());
			Assert.Empty(server.state.FindRole("Veteran").vipGifts);
		});
	}
}
