// Tests: the lobby's prizes, activities and notices by taps as the seed's veteran (the online prize, the activity form,
// the level-up notice after a fight) and the battle's Quit.
using System.Linq;
using UnityEngine;
using Xunit;

public class PrizeTests
{
	const string UI = "/MainUI/UIAnchor";

	/// <summary>
	/// The prize window's online prize (due 5 seconds after the login here): its button can't be taken
	/// before it is due, and once due it gives the reward (the money goes up, GetPrize shows it) and the
	/// next prize's countdown starts.
	/// </summary>
	[Fact]
	public void TakesOnlinePrizeOnceDue()
	{
		var server = StartTests.StartServer();
		try
		{
			var reward = server.state.onlineRewards.First();
			reward.seconds = 5;
			var host = StartTests.LogInAsVeteran();
			int money = UserManager.GetMoney();
			const string online = UI + "/PrizeWindow/PrizePanel/Online";
			host.Execute("tap " + UI + "/MainWindow/OnlinePrize");
			StartTests.RunUntil(host, () => GameObject.Find(online + "/Time") != null);
			Assert.Contains(UI + "/PrizeWindow/PrizePanel/Notice: " + GameData.instance.GetNotice(), host.ScreenLines());

			var get = GameObject.Find(online + "/Get").GetComponent<UIButton>();
			Assert.True(UserManager.nextOnlineRewardTime - Time.realtimeSinceStartup > 1);
			Assert.False(get.isEnabled);
			host.Execute("tap " + online + "/Get");
			host.Wait(1);
			Assert.Equal(money, UserManager.GetMoney());
			Assert.DoesNotContain(host.ScreenLines(), line => line.StartsWith(UI + "/GetPrize"));

			// the label turns within the last second; the tap waits for the time itself
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(online + "/Time: " + TextPool.Get(130)) && UserManager.nextOnlineRewardTime < Time.realtimeSinceStartup);
			Assert.True(get.isEnabled);
			host.Execute("tap " + online + "/Get");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/GetPrize") != null && UserManager.GetMoney() == money + reward.gold);
			var screen = host.ScreenLines();
			Assert.Contains(UI + "/GetPrize/Gold: x" + reward.gold, screen);
			Assert.Contains(UI + "/UserBar/Money: " + (money + reward.gold), screen);
			Assert.DoesNotContain(online + "/Time: " + TextPool.Get(130), screen);
			Assert.False(get.isEnabled);
		}
		finally
		{
			server.Stop();
		}
	}

	/// <summary>The VIP gift button opens the activity form on its packs; the toolbar's Main closes it.</summary>
	[Fact]
	public void OpensAndClosesActivityForm()
	{
		var server = StartTests.StartServer();
		try
		{
			var host = StartTests.LogInAsVeteran();
			host.Execute("tap " + UI + "/MainWindow/VipGift");
			Assert.Equal("ActivityForm", WindowMgr.current.name);
			Assert.True(GameObject.Find(UI + "/ActivityForm/Packs").activeInHierarchy);
			Assert.Null(GameObject.Find(UI + "/MainWindow"));

			host.Execute("tap " + UI + "/Toolbar/Main");
			Assert.Equal("MainWindow", WindowMgr.current.name);
			Assert.Null(GameObject.Find(UI + "/ActivityForm"));
		}
		finally
		{
			server.Stop();
		}
	}

	/// <summary>
	/// A room fight whose exp reaches the next rank's: the server raises the rank, and back in the lobby
	/// the level-up notice shows the new rank, then the fight's results.
	/// </summary>
	[Fact]
	public void FightRaisingRankShowsLevelUp()
	{
		var server = StartTests.StartServer();
		var rival = new RoomBattleTests.Rival();
		try
		{
			var role = server.state.FindRole("Veteran");
			int rank = role.rank;
			role.exp = server.state.rankExp[rank] - 1;
			var host = StartTests.LogInAsVeteran();
			RoomBattleTests.StartRoomBattle(server, host, rival);
			BattleTests.Fire(host, 40, () => CurrentRoom.fightResult != null);
			StartTests.RunUntil(host, () => Application.loadedLevelName == "MainUI" && GameObject.Find(UI + "/LevelUp/Rank") != null, 60);
			Assert.Equal(rank + 1, role.rank);
			Assert.Equal(rank + 1, UserManager.userInfo.pro.rank);
			host.Wait(1);
			Assert.Contains(UI + "/LevelUp/Rank: " + (rank + 1), host.ScreenLines());

			// the notice closed, the fight's results follow
			host.Execute("tap " + UI + "/LevelUp/Confirm");
			Assert.Null(GameObject.Find(UI + "/LevelUp"));
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/Reward/Back") != null);
		}
		finally
		{
			rival.Dispose();
			server.Stop();
		}
	}

	/// <summary>
	/// The fight's results: Report on the rival's line asks for the reason (Input) and sends it to the
	/// server with the room; the line's Report is then off.
	/// </summary>
	[Fact]
	public void ReportsRivalFromFightRecord()
	{
		RoomTests.Test((server, host, rival) => {
			int rivalId = RoomBattleTests.StartRoomBattle(server, host, rival);
			int room = CurrentRoom.instance.id;
			BattleTests.Fire(host, 40, () => CurrentRoom.fightResult != null);
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/Reward/RecordPanel/List/Item(Clone)") != null, 60);
			host.Wait(1);
			var line = GameObject.Find(UI + "/Reward/RecordPanel/List").GetComponentsInChildren<BattleRecordListItem>()
				.Single(item => item.playerName.text == "Rival");
			Assert.True(UICamera.Tap(line.report.gameObject));
			Assert.Contains(UI + "/Input/Hint: Rival", host.ScreenLines());
			host.Execute("type " + UI + "/Input/Text wall hack");
			host.Execute("tap " + UI + "/Input/Confirm");
			StartTests.RunUntil(host, () => server.state.reports.Count > 0);
			var report = server.state.reports.Single();
			Assert.Equal(rivalId, report.criminal);
			Assert.Equal("wall hack", report.extinfo);
			Assert.Equal(room, report.roomid);
			Assert.Null(GameObject.Find(UI + "/Input"));
			Assert.False(line.report.isEnabled);
		});
	}

	/// <summary>
	/// A robot battle's Settings -> Quit asks first: Cancel stays in the fight, Confirm leaves it for the
	/// lobby.
	/// </summary>
	[Fact]
	public void QuitInBattleAsksThenReturnsToLobby()
	{
		var server = StartTests.StartServer();
		try
		{
			var host = StartTests.LogInAsVeteran();
			BattleTests.OpenOfflineMenu(host);
			host.Execute("tap " + UI + "/OfflineWindow/Robot");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/BotLevelWindow/List/Item(Clone)") != null);
			host.Execute("tap " + UI + "/BotLevelWindow/List/Item(Clone)");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/BotRoomWindow/Start") != null);
			host.Execute("tap " + UI + "/BotRoomWindow/Start");
			StartTests.RunUntil(host, () => GameObject.Find("/EquipWindow/Enter") != null);
			host.Execute("tap /EquipWindow/Enter");
			string level = Application.loadedLevelName;

			host.Execute("tap /GameUI(Clone)/Settings/Toggle");
			host.Execute("tap /GameUI(Clone)/Settings/Panel/Quit");
			Assert.Contains("/QuitWarning/Content: " + TextPool.Get(540), host.ScreenLines());
			host.Execute("tap /QuitWarning/Cancel");
			Assert.Null(GameObject.Find("/QuitWarning"));
			host.Wait(1);
			Assert.Equal(level, Application.loadedLevelName);

			host.Execute("tap /GameUI(Clone)/Settings/Toggle");
			host.Execute("tap /GameUI(Clone)/Settings/Panel/Quit");
			host.Execute("tap /QuitWarning/Confirm");
			// the lobby, with the robot battle's results dialog as after any robot battle
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/RewardRobot") != null, 60);
			Assert.Equal("MainUI", Application.loadedLevelName);
			Assert.NotNull(GameObject.Find(UI + "/MainWindow"));
			Assert.Null(GameObject.Find("/GameUI(Clone)"));
			Assert.Null(GameObject.Find("/QuitWarning"));
		}
		finally
		{
			server.Stop();
		}
	}
}
