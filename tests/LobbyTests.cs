// Tests: the lobby's jobs by taps as the seed's veteran (mail, the week kill chart, a gacha draw, the friend list).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's jobs by taps, as the seed's veteran: the mailbox's attachment, the week kill chart,
/// a gacha draw (free, then paid) and the friend list.
/// </summary>
public class LobbyTests
{
	const string UI = "/MainUI/UIAnchor";

	static Example.Host Login()
	{
		var host = new Example.Host(new StringWriter());
		host.Start("Start");
		const string initUI = "/Initialize/UIAnchor/InitUI(Clone)";
		StartTests.RunUntil(host, () => GameObject.Find(initUI + "/Enter") != null);
		host.Execute("tap " + initUI + "/Enter");
		StartTests.RunUntil(host, () => GameObject.Find("/Login/Login") != null);
		host.Execute("type /Login/Account veteran");
		host.Execute("type /Login/Password secret");
		host.Execute("tap /Login/Login");
		StartTests.RunUntil(host, () => GameObject.Find("MainWindow") != null && UserManager.GetMoney() > 0);
		return host;
	}

	static void Test(Action<GameServer.Server, Example.Host> job)
	{
		var server = StartTests.StartServer();
		try
		{
			job(server, Login());
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TakesMailAttachment()
	{
		Test((server, host) => {
			int gain = server.state.mails.Single(m => m.title == "Welcome").attachments.Where(a => a.type == 2).Sum(a => a.num);
			int money = UserManager.GetMoney();
			const string box = UI + "/MailBoxWindow";
			host.Execute("tap " + UI + "/MainWindow/Mailbox");
			StartTests.RunUntil(host, () => GameObject.Find(box + "/List/Item(Clone)") != null);
			Assert.Contains(box + "/List/Item(Clone)/Title: Welcome", host.ScreenLines());

			host.Execute("tap " + box + "/List/Item(Clone)");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/MailDetail/With") != null);
			Assert.Contains(UI + "/MailDetail/With/Attachments/Page/Cell1/Value: x" + gain, host.ScreenLines());

			host.Execute("tap " + UI + "/MailDetail/Confirm");
			StartTests.RunUntil(host, () => UserManager.GetMoney() == money + gain);
			var screen = host.ScreenLines();
			Assert.Contains(UI + "/UserBar/Money: " + (money + gain), screen);
			Assert.Contains(box + "/Count: 0/100", screen);
			Assert.DoesNotContain(screen, line => line.StartsWith(box + "/List/Item(Clone)") || line.StartsWith(UI + "/MailDetail"));
			Assert.Empty(MailManager.maillist);
		});
	}

	[Fact]
	public void ShowsWeekKillChartWithOwnPlace()
	{
		Test((server, host) => {
			int kills = server.state.ChartOf(UserManager.GetUserId()).weekkill;
			const string panel = UI + "/RankingWindow/KillPanel";
			host.Execute("tap " + UI + "/MainWindow/Ranking");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(panel + "/List/Item(Clone)/Name: Buddy"));
			var screen = host.ScreenLines();
			Assert.Contains(UI + "/RankingWindow/Billboards/Item(Clone)/Label: Week kills", screen);
			Assert.Contains(panel + "/Rank: " + TextPool.Get(177, 1), screen);
			Assert.Contains(panel + "/Kills: " + TextPool.Get(179, kills), screen);
			Assert.Contains(panel + "/List/Item(Clone)/Name: Veteran", screen);
			Assert.Contains(panel + "/List/Item(Clone)/Score: " + kills, screen);
		});
	}

	[Fact]
	public void DrawsGachaFreeThenPaid()
	{
		Test((server, host) => {
			const string gacha = UI + "/GachaWindow/Common";
			string prize = UI + "/GachaPrize";
			Func<string> prizes = () => string.Join("\n", ActivityManager.GachaPrizes
				.Select(id => GameData.instance.GetGacha(id)).Where(g => g != null).Select(g => GameData.instance.getItem(g.itemId).name));
			host.Execute("tap " + UI + "/MainWindow/Gacha");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(gacha + "/Draw/Price: " + TextPool.GetConcept(107)));
			int honor = UserManager.GetHornor();

			host.Execute("tap " + gacha + "/Draw");
			StartTests.RunUntil(host, () => GameObject.Find(prize) != null);
			Assert.Contains(prize + "/Prizes: " + prizes(), host.ScreenLines());
			Assert.Equal(honor, UserManager.GetHornor());
			host.Execute("tap " + prize + "/Close");
			Assert.Null(GameObject.Find(prize));

			int price = GameData.instance.GachaPriceCommon.bloodGem;
			Assert.Contains(gacha + "/Draw/Price: " + price, host.ScreenLines());
			host.Execute("tap " + gacha + "/Draw");
			StartTests.RunUntil(host, () => GameObject.Find(prize) != null);
			var screen = host.ScreenLines();
			Assert.Contains(prize + "/Prizes: " + prizes(), screen);
			Assert.Contains(UI + "/UserBar/Honor: " + (honor - price), screen);
		});
	}

	[Fact]
	public void ListsFriends()
	{
		Test((server, host) => {
			var buddy = server.state.FindRole("Buddy");
			host.Execute("tap " + UI + "/Toolbar/Friend");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/FriendWindow/List/Item(Clone)") != null);
			var screen = host.ScreenLines();
			Assert.Contains(UI + "/FriendWindow/Online: 0/1", screen);
			Assert.Contains(UI + "/FriendWindow/List/Item(Clone)/Name: " + buddy.name, screen);
			Assert.Contains(UI + "/FriendWindow/List/Item(Clone)/Level: LV." + buddy.rank, screen);
		});
	}
}
