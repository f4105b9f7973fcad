// Tests: the lobby's jobs by taps as the seed's veteran (mail, the week kill chart, a gacha draw, the friend list, a week card, a daily task, the quick game).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's jobs by taps, as the seed's veteran: the mailbox's attachment, the week kill chart,
/// a gacha draw (free, then paid), the friend list, a week card bought, a daily task's reward taken and
/// the quick game's mode chosen and started.
/// </summary>
public class LobbyTests
{
	/// <summary>
	/// Root of every screen path that the taps and ScreenLines checks use.
	/// </summary>
	const string UI = "/MainUI/UIAnchor";

	/// <summary>
	/// Each test gets a fresh server and the veteran's login. The finally stops the server even
	/// when an assertion in the job throws.
	/// </summary>
	static void Test(Action<GameServer.Server, Example.Host> job)
	{
		var server = StartTests.StartServer();
		try
		{
			job(server, StartTests.LogInAsVeteran());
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
			// The expected gain is the sum of the type 2 attachments on the server's seeded
			// Welcome mail. Single throws unless the seed holds exactly one mail with that title.
			int gain = server.state.mails.Single(m => m.title == "Welcome").attachments.Where(a => a.type == 2).Sum(a => a.num);
			int money = UserManager.GetMoney();
			const string box = UI + "/MailBoxWindow";
			host.Execute("tap " + UI + "/MainWindow/Mailbox");
			StartTests.RunUntil(host, () => GameObject.Find(box + "/List/Item(Clone)") != null);
			Assert.Contains(box + "/List/Item(Clone)/Title: Welcome", host.ScreenLines());
			// The date text changes with time, so only its prefix is matched.
			Assert.Contains(host.ScreenLines(), line => line.StartsWith(box + "/List/Item(Clone)/Date: Expires in "));

			host.Execute("tap " + box + "/List/Item(Clone)");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/MailDetail/With") != null);
			Assert.Contains(UI + "/MailDetail/With/Attachments/Page/Cell1/Value: x" + gain, host.ScreenLines());

			host.Execute("tap " + UI + "/MailDetail/Confirm");
			// Success is waited on through the money, not the screen. Once GetMoney shows the
			// gain, the screen must show the same sum, a count of 0 and no mail row or detail
			// left.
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
			// The veteran's week kills on the server drive both the panel's Kills line and his
			// row's Score.
			int kills = server.state.ChartOf(UserManager.GetUserId()).weekkill;
			const string panel = UI + "/RankingWindow/KillPanel";
			host.Execute("tap " + UI + "/MainWindow/Ranking");
			// The wait is on Buddy's row, not just on the window, so the chart's rows are on
			// screen before the panel's lines are read.
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(panel + "/List/Item(Clone)/Name: Buddy"));
			var screen = host.ScreenLines();
			Assert.Contains(UI + "/RankingWindow/Billboards/Item(Clone)/Label: Week kills", screen);
			// Rank and Kills texts are built with the same TextPool calls the panel uses, not as
			// literals.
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
			// This is evaluated after each draw, so it matches the prizes that draw left in
			// GachaPrizes. Ids with no gacha row are dropped, and each prize is named by
			// GachaTests.PrizeName.
			Func<string> prizes = () => string.Join("\n", ActivityManager.GachaPrizes
				.Select(id => GameData.instance.GetGacha(id)).Where(g => g != null).Select(GachaTests.PrizeName));
			host.Execute("tap " + UI + "/MainWindow/Gacha");
			// Before the free draw the price label shows a TextPool concept instead of a number.
			// Honor is read after this wait, so it is the value the free draw must leave
			// unchanged.
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(gacha + "/Draw/Price: " + TextPool.GetConcept(107)));
			int honor = UserManager.GetHornor();

			host.Execute("tap " + gacha + "/Draw");
			StartTests.RunUntil(host, () => GameObject.Find(prize) != null);
			Assert.Contains(prize + "/Prizes: " + prizes(), host.ScreenLines());
			Assert.Equal(honor, UserManager.GetHornor());
			host.Execute("tap " + prize + "/Close");
			Assert.Null(GameObject.Find(prize));

			// After the free draw the label must show GachaPriceCommon's bloodGem, and the paid
			// draw takes that much honor. For example, 500 honor and a price of 100 leave 400 on
			// the user bar.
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

	[Fact]
	public void BuysWeekCard()
	{
		Test((server, host) => {
			const string win = UI + "/WeekCardWindow";
			// Single throws unless the server's shop has exactly one card whose id is CARD_TYPE_2.
			var card = server.state.shop.cards.Single(c => c.id == (int)CardType.CARD_TYPE_2);
			int gems = UserManager.GetGem();
			host.Execute("tap " + UI + "/MainWindow/WeekCard");
			StartTests.RunUntil(host, () => GameObject.Find(win + "/WeekA") != null);
			Assert.Contains(win + "/WeekA/Price: " + card.priceGem, host.ScreenLines());

			host.Execute("tap " + win + "/WeekA");
			// Tapping WeekA shows panel A's prize with no wait. The name expected is that of the
			// first item in the card's GameData row.
			Assert.Contains(win + "/PanelA/Prize/Name: " + GameData.instance.getItem(GameData.instance.GetCard(card.id).item[0]).name, host.ScreenLines());
			host.Execute("tap " + win + "/Buy");
			// The wait ends only when the card's time is running and the gems have dropped by
			// priceGem. After that, the button must offer renewGem and Renew.
			StartTests.RunUntil(host, () => ActivityManager.leftWeekCardATime() > 0 && UserManager.GetGem() == gems - card.priceGem);
			var screen = host.ScreenLines();
			Assert.Contains(win + "/WeekA/Left/Time: " + DepotManager.GetLeftTimeStr(ActivityManager.leftWeekCardATime()), screen);
			Assert.Contains(win + "/WeekA/Price: " + card.renewGem, screen);
			Assert.Contains(win + "/WeekA/Renew: Renew", screen);
			Assert.Contains(UI + "/UserBar/Gem: " + (gems - card.priceGem), screen);
		});
	}

	[Fact]
	public void TakesDailyTaskReward()
	{
		Test((server, host) => {
			const string row = UI + "/BarrackWindow/Tasks/List/Item(Clone)";
			// Task 1's GameData row gives its name, target count and gold. The server's seed gives
			// the veteran's progress on it.
			var task = GameData.instance.DailyTasks.Single(t => t.id == 1);
			int done = server.state.FindRole("Veteran").dailyTasks.Single(t => t.id == task.id).value;
			int money = UserManager.GetMoney();
			host.Execute("tap " + UI + "/MainWindow/DailyTask");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(row + "/Title: " + task.name));
			var screen = host.ScreenLines();
			// The progress text keeps its colour markup around done/times.
			Assert.Contains(row + "/Progress: [ffc040](" + done + "/" + task.times + ")[-]", screen);
			Assert.Contains(row + "/Reward1/Amount: " + task.goldReward, screen);
			Assert.DoesNotContain(row + "/Complete: Done", screen);

			// the ready task sorts first: its Obtain is the first row's
			host.Execute("tap " + row + "/Obtain");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/GetPrize") != null && UserManager.GetMoney() == money + task.goldReward);
			screen = host.ScreenLines();
			// A reward that has been taken must read back as a negative progress.
			Assert.True(ActivityManager.GetDailyTaskProgress(task.id) < 0);
			Assert.Contains(row + "/Complete: Done", screen);
			Assert.Contains(UI + "/GetPrize/Gold: x" + task.goldReward, screen);
			Assert.Contains(UI + "/UserBar/Money: " + (money + task.goldReward), screen);
			host.Execute("tap " + UI + "/GetPrize/Confirm");
			Assert.Null(DialogMgr.currentDialog);
		});
	}

	[Fact]
	public void ChoosesQuickModeAndStartsIt()
	{
		Test((server, host) => {
			// The component is held now because its label is checked again after the later taps.
			var main = GameObject.Find(UI + "/MainWindow").GetComponent<MainWindow>();
			var mode = GameData.instance.GetQuickGame(LobbyWindow.Quick_Room);
			const string rows = UI + "/QuickMode/List/Item(Clone)";
			// The mode to choose must differ from the current one, or the checks after the tap
			// would pass without the tap doing anything.
			Assert.NotEqual(mode.id, UserManager.QuickMode.id);
			host.Execute("tap " + UI + "/MainWindow/QuickOption");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(rows + "/Name: " + mode.name));
			Assert.Contains(rows + "/Name: " + UserManager.QuickMode.name, host.ScreenLines());
			// Find returns the first matching row. That row must carry the Quick_Room mode, which
			// is the one the row tap below chooses.
			Assert.Equal(mode.name, GameObject.Find(rows + "/Name").GetComponent<UILabel>().text);

			// the choice relabels MainWindow and starts the mode at once: a room mode opens the lines (the seed
			// has two) and the line chosen its lobby of rooms
			host.Execute("tap " + rows);
			Assert.Equal(mode.id, UserManager.QuickMode.id);
			Assert.Equal(mode.name, main.quickMode.text);
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/LineWindow/List/Item(Clone)") != null);
			host.Execute("tap " + UI + "/LineWindow/List/Item(Clone)");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/LobbyWindow/Create") != null);
			Assert.Null(GameObject.Find(UI + "/QuickMode"));
			// The lobby shown belongs to the server's first line, which the tap on the first line
			// row picks.
			Assert.Contains(UI + "/LobbyWindow/HeadLine/Line: " + server.state.lines[0].id, host.ScreenLines());

			// back (what the game's back buttons call; the scene's toolbar has none to MainWindow): QuickGame starts it again
			WindowMgr.GoBack(null);
			WindowMgr.GoBack(null);
			Assert.Contains(UI + "/MainWindow/QuickGame/Mode: " + mode.name, host.ScreenLines());
			host.Execute("tap " + UI + "/MainWindow/QuickGame");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/LineWindow/List/Item(Clone)") != null);
			// QuickGame starts the remembered mode directly. Once the line list is up, none of
			// MainWindow's lines remain on screen.
			Assert.DoesNotContain(host.ScreenLines(), line => line.StartsWith(UI + "/MainWindow/"));
		});
	}
}
