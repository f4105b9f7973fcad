// Tests: the gacha's prize dialog (a super draw's prize, every prize of a ten-draw, gold included) and the draw that can't be paid.
using System;
using System.Linq;
using com.syvanex.data;
using UnityEngine;
using Xunit;

/// <summary>
/// The common gacha's ten-draw as the seed's veteran: the prize dialog lists every prize, the gold
/// ones with the money they gave; a second ten-draw can't be paid and shows its notice and ConfirmBox.
/// </summary>
public class GachaTests
{
	const string UI = "/MainUI/UIAnchor";
	const string Gacha = UI + "/GachaWindow/Common";
	const string Prize = UI + "/GachaPrize";

	internal static string PrizeName(GemGacha g)
	{
		return g.gold > 0 ? TextPool.GetConcept((int)ConceptID.CONCEPT_MONEY) + " x" + g.gold
			: g.itemId != 0 ? GameData.instance.getItem(g.itemId).name : CsRoleMgr.instance.GetRoleById(g.roleId).name;
	}

	static void Test(Action<Example.Host> job)
	{
		var server = StartTests.StartServer();
		try
		{
			var host = StartTests.LogInAsVeteran();
			host.Execute("tap " + UI + "/MainWindow/Gacha");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(Gacha + "/Draw10/Price: " + GameData.instance.GachaPriceCommon10.bloodGem));
			job(host);
		}
		finally
		{
			server.Stop();
		}
	}

	static string[] DrawTen(Example.Host host)
	{
		host.Execute("tap " + Gacha + "/Draw10");
		StartTests.RunUntil(host, () => GameObject.Find(Prize) != null);
		string line = host.ScreenLines().Single(l => l.StartsWith(Prize + "/Prizes: "));
		return line.Substring((Prize + "/Prizes: ").Length).Split('\n');
	}

	[Fact]
	public void TenDrawListsEveryPrize()
	{
		Test(host => {
			// the window shows the big draw's top prizes; the free super draw lists its prize
			var window = GameObject.Find(UI + "/GachaWindow").GetComponent<GachaWindow>();
			StartTests.RunUntil(host, () => window.topDaily.mainTexture != null);
			Assert.NotNull(window.topMonth.mainTexture);
			host.Execute("tap " + UI + "/GachaWindow/Super/Draw");
			StartTests.RunUntil(host, () => GameObject.Find(Prize) != null);
			Assert.Contains(Prize + "/Prizes: " + PrizeName(GameData.instance.GetGacha(ActivityManager.GachaPrizes.Single())), host.ScreenLines());
			host.Execute("tap " + Prize + "/Close");

			int money = UserManager.GetMoney();
			string[] prizes = DrawTen(host);
			Assert.Equal(10, prizes.Length);
			Assert.Equal(ActivityManager.GachaPrizes.Select(id => PrizeName(GameData.instance.GetGacha(id))), prizes);
			int gold = ActivityManager.GachaPrizes.Sum(id => GameData.instance.GetGacha(id).gold);
			Assert.Equal(money + gold, UserManager.GetMoney());
			Assert.Contains(UI + "/UserBar/Money: " + (money + gold), host.ScreenLines());
		});
	}

	[Fact]
	public void UnaffordableDrawShowsItsTexts()
	{
		Test(host => {
			DrawTen(host);
			host.Execute("tap " + Prize + "/Close");
			Assert.True(UserManager.GetHornor() < GameData.instance.GachaPriceCommon10.bloodGem);

			host.Execute("tap " + Gacha + "/Draw10");
			var screen = host.ScreenLines();
			Assert.Null(GameObject.Find(Prize));
			Assert.Contains(UI + "/Callboard/Label: Not enough honor", screen);
			Assert.Contains(UI + "/ConfirmBox/Content: Not enough honor. Exchange gems for honor?", screen);
			Assert.Contains(UI + "/ConfirmBox/Yes/Label: Yes", screen);
			Assert.Contains(UI + "/ConfirmBox/No/Label: No", screen);
		});
	}
}
