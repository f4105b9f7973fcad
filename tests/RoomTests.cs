// Tests: the room screens by taps as the seed's veteran (the lines, a room's mode, map and limit, a robot room's slot, the room's chat).
using System;
using System.IO;
using System.Linq;
using com.syvanex.chat;
using com.syvanex.login;
using com.syvanex.room;
using com.syvanex.user;
using UnityEngine;
using Xunit;

/// <summary>
/// The room screens by taps, as the seed's veteran: a line chosen from the seed's two and its rooms
/// listed, a room's mode and map changed and a limit its members don't allow refused, a robot added
/// to a robot room's slot and fought, and a chat line between the room's members. The other player
/// is a plain protocol client (RoomBattleTests.Rival).
/// </summary>
public class RoomTests
{
	const string UI = "/MainUI/UIAnchor/";

	/// <summary>A test's server, the veteran logged in and a plain protocol client as the rival, for the job.</summary>
	internal static void Test(Action<GameServer.Server, Example.Host, RoomBattleTests.Rival> job)
	{
		var server = StartTests.StartServer();
		var rival = new RoomBattleTests.Rival();
		try
		{
			job(server, StartTests.LogInAsVeteran(), rival);
		}
		finally
		{
			rival.Dispose();
			server.Stop();
		}
	}

	/// <summary>The rival makes his role on the game server; his id.</summary>
	static int LogIn(GameServer.Server server, RoomBattleTests.Rival rival, out Stream game, string name = "Rival")
	{
		return rival.MakeRole(server, name, out game);
	}

	/// <summary>Battle -> Line -> the line of that row -> its lobby of rooms.</summary>
	internal static void OpenLine(Example.Host host, int row)
	{
		host.Execute("tap " + UI + "Toolbar/Battle");
		host.Wait(1);
		host.Execute("tap " + UI + "BattleWindow/Toolbar/Line");
		StartTests.RunUntil(host, () => GameObject.Find(UI + "LineWindow/List/Item(Clone)") != null);
		host.Execute("tap " + UI + "LineWindow/List/Item(Clone)[" + row + "]");
		StartTests.RunUntil(host, () => GameObject.Find(UI + "LobbyWindow/Create") != null);
	}

	/// <summary>The hero creates a PvP room on the first line.</summary>
	internal static void CreateRoom(Example.Host host)
	{
		OpenLine(host, 1);
		host.Execute("tap " + UI + "LobbyWindow/Create");
		StartTests.RunUntil(host, () => GameObject.Find(UI + "ModeCreate/PvP") != null);
		host.Execute("tap " + UI + "ModeCreate/PvP");
		StartTests.RunUntil(host, () => GameObject.Find(UI + "RoomWindow/Ready") != null && CurrentRoom.instance.roomInfo != null);
	}

	/// <summary>Taps the button with every map closed, and asserts that the tap returns (the caller checks the map).</summary>
	internal static void TapWithMapsClosed(Example.Host host, string button)
	{
		var open = Config.getCfgData<com.syvanex.data.MapMgr>().Map.Select(m => CsGameRuleMgr.instance.getMap(m.id)).Where(m => m.status == 1).ToList();
		open.ForEach(m => m.status = 0);
		try
		{
			Assert.True(System.Threading.Tasks.Task.Run(() => host.Execute("tap " + button)).Wait(5000), button + " never returned");
		}
		finally
		{
			open.ForEach(m => m.status = 1);
		}
	}

	[Fact]
	public void ChoosesLineAndListsItsRooms()
	{
		Test((server, host, rival) => {
			int line = server.state.lines[1].id;
			Stream game;
			LogIn(server, rival, out game);
			new CsCreateRoom(line).Write(game);
			rival.Await<ScRoomDetail>();

			OpenLine(host, 2);
			Assert.Equal(line, FightManager.currentLine);
			const string row = UI + "LobbyWindow/List/Item(Clone)/";
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(row + "Title: Rival"));
			var screen = host.ScreenLines();
			Assert.Contains(UI + "LobbyWindow/HeadLine/Line: " + line, screen);
			Assert.Contains(row + "Mode: Team battle", screen);
			Assert.Contains(row + "Map: Depot", screen);
			Assert.Contains(row + "Players: 1/" + server.state.roomPlayers, screen);
		});
	}

	[Fact]
	public void ChangesModeAndMapAndRefusesLimitBelowSides()
	{
		Test((server, host, rival) => {
			CreateRoom(host);
			const string room = UI + "RoomWindow/";
			host.Execute("tap " + room + "Mode");
			// the first family's modes show, then the second family's
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "ModeSelectNew/Modes/Item(Clone)/Name: Team battle"));
			Assert.Contains(UI + "ModeSelectNew/Families/Item(Clone)/Name: Bomb", host.ScreenLines());
			host.Execute("tap " + UI + "ModeSelectNew/Families/Item(Clone)[2]");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "ModeSelectNew/Modes/Item(Clone)/Name: Bomb"));
			host.Execute("tap " + UI + "ModeSelectNew/Modes/Item(Clone)");
			StartTests.RunUntil(host, () => CurrentRoom.instance.gamemode == GameMode.BombKill);
			Assert.Contains(room + "Mode/Label: Bomb", host.ScreenLines());

			// the next map that plays the mode
			host.Execute("tap " + room + "SwitchNext");
			StartTests.RunUntil(host, () => CurrentRoom.instance.mapid == 3);
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(room + "Preview/Name: Yard"));
			// with every map closed, each map button (the owner's panel's too) keeps the map
			foreach (var button in new[] { "SwitchPrev", "SwitchNext", "Admin/Prev", "Admin/Next" })
				TapWithMapsClosed(host, room + button);
			host.Wait(1);
			Assert.Equal(3, CurrentRoom.instance.mapid);

			// the rival joins the hero's side: two on a side need a limit of 4 at least
			Stream game;
			LogIn(server, rival, out game);
			new CsJoinRoom(CurrentRoom.instance.id, string.Empty).Write(game);
			new CsChangeSide(CurrentRoom.instance.id, 1).Write(game);
			StartTests.RunUntil(host, () => CurrentRoom.instance.GetPlayers(1).Count == 2);
			foreach (int limit in new[] { 6, 4 })
			{
				host.Execute("tap " + room + "PlayerLimit/Minus");
				StartTests.RunUntil(host, () => CurrentRoom.instance.playerLimits == limit);
			}
			host.Execute("tap " + room + "PlayerLimit/Minus");
			host.Wait(1);
			Assert.Equal(4, CurrentRoom.instance.playerLimits);
			var screen = host.ScreenLines();
			Assert.Contains(UI + "Callboard/Label: " + TextPool.Get(104), screen);
			Assert.Contains(room + "PlayerLimit/Label: 4", screen);
		});
	}

	[Fact]
	public void ChatLineShowsOnOtherMember()
	{
		Test((server, host, rival) => {
			CreateRoom(host);
			Stream game;
			int rivalId = LogIn(server, rival, out game);
			new CsJoinRoom(CurrentRoom.instance.id, string.Empty).Write(game);
			new CsRoomReady(CurrentRoom.instance.id, 1).Write(game);
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "RoomWindow/Terrist/Member/Card/Ready: sprite Icon_Ready"));

			// the hero's quick line reaches the rival
			host.Execute("tap " + UI + "RoomWindow/Chat");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "QuickChat/Word1") != null);
			string word = GameObject.Find(UI + "QuickChat/Word1/Label").GetComponent<UILabel>().text;
			host.Execute("tap " + UI + "QuickChat/Word1");
			Assert.Null(GameObject.Find(UI + "QuickChat"));
			var heard = rival.Await<ChatMessageInTeam>();
			Assert.Equal(UserManager.GetUserId(), heard.roleid);
			Assert.Equal(word, heard.content);

			// the rival's line shows over his card
			new ChatMessageInTeam(CurrentRoom.instance.id, rivalId, "Hello").Write(game);
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "RoomWindow/Terrist/Member/Chat/Message: Hello"));
		});
	}

	/// <summary>
	/// A guest's ready countdown (5 seconds) readies him; restarted while it runs (the room's countdown
	/// message, as the fight's results close), the newer countdown still readies him.
	/// </summary>
	[Fact]
	public void GuestCountdownReadiesWhenRestarted()
	{
		Test((server, host, rival) => {
			Stream game;
			LogIn(server, rival, out game);
			new CsCreateRoom(server.state.lines[0].id).Write(game);
			rival.Await<ScRoomDetail>();
			OpenLine(host, 1);
			StartTests.RunUntil(host, () => GameObject.Find(UI + "LobbyWindow/List/Item(Clone)") != null);
			host.Execute("tap " + UI + "LobbyWindow/List/Item(Clone)");
			host.Execute("tap " + UI + "LobbyWindow/Join");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "RoomWindow/Ready") != null && CurrentRoom.instance.roomInfo != null);
			host.Wait(2);
			new ScRoomCountDown().Process();
			host.Wait(2);
			Assert.False(CurrentRoom.instance.isReady(UserManager.GetUserId()));
			StartTests.RunUntil(host, () => CurrentRoom.instance.isReady(UserManager.GetUserId()), 8);
		});
	}

	[Fact]
	public void AddsRobotToSlotAndFightsIt()
	{
		Test((server, host, rival) => {
			const string slot = UI + "BotRoomWindow/Right/Slot1/";
			// the custom room keeps the last offline fight's robots and map (the firing range's, which
			// plays no team battle): leaving the room for the lobby resets them, and it opens again
			for (int open = 0; open < 2; open++)
			{
				if (open > 0)
					host.Execute("tap " + UI + "Toolbar/Main");
				BattleTests.OpenOfflineMenu(host);
				host.Execute("tap " + UI + "OfflineWindow/Robot");
				StartTests.RunUntil(host, () => GameObject.Find(UI + "BotLevelWindow/Custom") != null);
				host.Execute("tap " + UI + "BotLevelWindow/Custom");
				StartTests.RunUntil(host, () => GameObject.Find(UI + "BotRoomWindow/SwitchTeam") != null);
			}
			StartTests.RunUntil(host, () => GameObject.Find(slot + "AddRobot") != null);
			Assert.Equal(CsGameRuleMgr.instance.GetNextMapid(-1), OfflineData.MapID);
			TapWithMapsClosed(host, UI + "BotRoomWindow/LevelNext");
			TapWithMapsClosed(host, UI + "BotRoomWindow/LevelPrev");
			Assert.Equal(CsGameRuleMgr.instance.GetNextMapid(-1), OfflineData.MapID);
			// each level AddBot offers, on either side: a robot of that level and the side's camp, taken out again by a tap on its card
			foreach (var side in new[] { "Left/Slot2/", "Right/Slot2/" })
				for (int level = 1; level <= 4; level++)
				{
					host.Execute("tap " + UI + "BotRoomWindow/" + side + "AddRobot");
					StartTests.RunUntil(host, () => GameObject.Find(UI + "AddBot/Level" + level) != null);
					host.Execute("tap " + UI + "AddBot/Level" + level);
					var added = OfflineData.Robots.Single();
					Assert.Equal(level, added.level);
					Assert.Equal(side.StartsWith("Left") ? 1 : 2, added.robotDesc.camp);
					Assert.Contains(UI + "BotRoomWindow/" + side + "Card/Robot/Name: " + added.robotDesc.name, host.ScreenLines());
					host.Execute("tap " + UI + "BotRoomWindow/" + side + "Card");
					Assert.Empty(OfflineData.Robots);
				}
			host.Execute("tap " + slot + "AddRobot");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "AddBot/Level1") != null);
			host.Execute("tap " + UI + "AddBot/Level1");
			Assert.Null(GameObject.Find(UI + "AddBot"));
			var robot = OfflineData.GetRobot(OfflineData.GetRobotTerrists().Single());
			Assert.Contains(slot + "Card/Robot/Name: " + robot.name, host.ScreenLines());

			host.Execute("tap " + UI + "BotRoomWindow/Start");
			StartTests.RunUntil(host, () => GameObject.Find("/EquipWindow/Enter") != null, 60);
			host.Execute("tap /EquipWindow/Enter");
			StartTests.RunUntil(host, () => client.DataPool.GetPlayerData(robot.roleid) != null);

			// the hero shoots it down each round, and the results name it
			BattleTests.Fire(host, 40, () => Application.loadedLevelName == "MainUI");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "RewardRobot") != null);
			Assert.True(RobotLevelData.IsMyWin);
			Assert.Equal(2, RobotLevelData.Results.Single(r => r.name == robot.name).deads);
		});
	}

	[Fact]
	public void WatcherSeesFightOfTwoOthers()
	{
		Test((server, host, rival) => {
			// two others: the first makes a room on the first line, the second joins it and readies
			var other = new RoomBattleTests.Rival();
			try
			{
				Stream game, game2;
				int rivalId = LogIn(server, rival, out game);
				new CsCreateRoom(server.state.lines[0].id).Write(game);
				int roomid = rival.Await<ScRoomDetail>().roomid;
				int otherId = LogIn(server, other, out game2, "Other");
				new CsJoinRoom(roomid, string.Empty).Write(game2);
				new CsRoomReady(roomid, 1).Write(game2);

				// the hero watches the room from the lobby's Observe and readies to watch
				OpenLine(host, 1);
				StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "LobbyWindow/List/Item(Clone)/Title: Rival"));
				host.Execute("tap " + UI + "LobbyWindow/List/Item(Clone)");
				host.Execute("tap " + UI + "LobbyWindow/Observe");
				StartTests.RunUntil(host, () => GameObject.Find(UI + "RoomWindow/Observe/Ready") != null);
				Assert.True(CurrentRoom.instance.isObserver);
				host.Execute("tap " + UI + "RoomWindow/Observe/Ready");
				StartTests.RunUntil(host, () => FightManager.watchReady == 1);

				// the owner starts; the two log into the room server and the first shoots the second down
				new CsRoomReady(roomid, 1).Write(game);
				Stream room = null;
				foreach (var fighter in new[] { Tuple.Create(rival, rivalId), Tuple.Create(other, otherId) })
				{
					var admit = fighter.Item1.Await<com.syvanex.generial.ScLoginRoom>();
					var link = fighter.Item1.Connect(admit.ip, admit.port);
					new com.syvanex.generial.CsLogin(admit.token, string.Empty, fighter.Item2).Write(link);
					room = room ?? link;
				}
				StartTests.RunUntil(host, () => client.DataPool.GetPlayerData(otherId) != null && client.DataPool.GetPlayerData(rivalId) != null, 60);
				var zero = new com.syvanex.gclient.Vec3();
				var hit = new com.syvanex.gclient.TargetHit(otherId, 5f, 1, zero, zero);
				for (int shot = 0; shot < 10 && client.DataPool.GetPlayerData(rivalId).killnum == 0; ++shot)
				{
					new com.syvanex.gclient.CsShoot(rivalId, new com.syvanex.gclient.ShootHit(zero, zero, new System.Collections.Generic.List<com.syvanex.gclient.TargetHit> { hit }), 0).Write(room);
					host.Wait(0.5f);
				}
				Assert.Equal(1, client.DataPool.GetPlayerData(rivalId).killnum);
				Assert.False(client.DataPool.IsAlive(otherId));

				// the next round's kill wins the fight: its result reaches the watcher, back in the lobby
				for (float t = 0; CurrentRoom.fightResult == null; t += 0.5f)
				{
					Assert.True(t < 60, "no result");
					if (client.DataPool.IsAlive(otherId) && client.DataPool.IsAlive(rivalId))
						new com.syvanex.gclient.CsShoot(rivalId, new com.syvanex.gclient.ShootHit(zero, zero, new System.Collections.Generic.List<com.syvanex.gclient.TargetHit> { hit }), 0).Write(room);
					host.Wait(0.5f);
				}
				Assert.Equal(2, CurrentRoom.fightResult.resulttable[rivalId].killcount);
				StartTests.RunUntil(host, () => Application.loadedLevelName == "MainUI" && GameObject.Find(UI + "Reward/Back") != null, 60);
				host.Execute("tap " + UI + "Reward/Back");
			}
			finally
			{
				other.Dispose();
			}
		});
	}
}
