using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using com.syvanex.login;
using com.syvanex.room;
using com.syvanex.user;
using gnet;
using UnityEngine;
using Xunit;

/// <summary>
/// The online room battle as the example plays it: from the lobby's Battle -> Line the hero creates
/// a room, another player joins it and readies, the hero starts, shoots him down each round, the
/// fight's result shows and the lobby comes back.
/// </summary>
public class RoomBattleTests
{
	/// <summary>
	/// The other player: a plain protocol client (the client's own message classes over TCP) that
	/// makes a role, joins the room, readies, logs into the room server and stands still.
	/// </summary>
	internal class Rival : IDisposable
	{
		readonly List<TcpClient> links = new List<TcpClient>();
		readonly BlockingCollection<Protocol> inbox = new BlockingCollection<Protocol>();

		public Stream Connect(string ip, int port)
		{
			var tcp = new TcpClient(ip, port);
			links.Add(tcp);
			var stream = tcp.GetStream();
			new Thread(() => {
				try { for (Protocol p; (p = Protocol.Read(stream)) != null; ) inbox.Add(p); }
				catch (Exception) { }
			}) { IsBackground = true }.Start();
			return stream;
		}

		/// <summary>Logs a new account of that name in and makes its role: the role's id, and the game link.</summary>
		public int MakeRole(GameServer.Server server, string name, out Stream game)
		{
			game = Connect("127.0.0.1", server.state.gamePort);
			new CsLogin("secret", name.ToLowerInvariant(), 0).Write(game);
			Assert.Equal(ERROR_CODE.ERR_RECONNEXIST, Await<ScLoginRet>().retcode);
			new CsCreateRole(name, 1, 101, 201, 0).Write(game);
			return Await<ScUserInfo>().roleid;
		}

		/// <summary>The next message of type T (the others are passed over).</summary>
		public T Await<T>() where T : Protocol
		{
			for (Protocol p; inbox.TryTake(out p, TimeSpan.FromSeconds(30)); )
				if (p is T t)
					return t;
			throw new TimeoutException(typeof(T).Name);
		}

		public void Dispose()
		{
			links.ForEach(x => x.Close());
		}
	}

	/// <summary>
	/// The fight's result: the hero shot the rival down twice and won; back in the lobby the fight's
	/// results show (the win, the hero's score and his record line), and back closes them.
	/// </summary>
	internal static void AssertWonAndResultsShown(Example.Host host, int rivalId)
	{
		Assert.NotNull(CurrentRoom.fightResult);
		var hero = CurrentRoom.fightResult.resulttable[UserManager.GetUserId()];
		Assert.Equal(2, hero.killcount);
		Assert.Equal(2, CurrentRoom.fightResult.resulttable[rivalId].diecount);
		Assert.True(CurrentRoom.instance.isMyWin);
		StartTests.RunUntil(host, () => Application.loadedLevelName == "MainUI" && GameObject.Find("MainWindow") != null);

		const string reward = "/MainUI/UIAnchor/Reward/";
		StartTests.RunUntil(host, () => host.ScreenLines().Contains(reward + "Score: " + hero.starscore));
		var lines = host.ScreenLines();
		Assert.Contains(reward + "Result: sprite Icon_Victory", lines);
		Assert.Contains(reward + "RecordPanel/List/Item(Clone)/Name: Veteran", lines);
		Assert.Contains(reward + "RecordPanel/List/Item(Clone)/Kills: 2", lines);
		host.Execute("tap " + reward + "Back");
		// the veteran's worn rifle is offered for repair (DepotTests); Cancel closes the offer
		host.Execute("tap /MainUI/UIAnchor/RepairListDialog/Cancel");
		Assert.Null(DialogMgr.currentDialog);
		Assert.DoesNotContain(host.ScreenLines(), x => x.StartsWith(reward));
	}

	/// <summary>
	/// From the lobby: a PvP room created (auto-aim on), the rival joined and ready, the start, and the
	/// hero in the fight; gives the rival's role id.
	/// </summary>
	internal static int StartRoomBattle(GameServer.Server server, Example.Host host, Rival rival)
	{
		// Battle -> Line -> the lobby; a PvP room is created and its window opens; auto-aim on.
		const string ui = "/MainUI/UIAnchor/";
		RoomTests.CreateRoom(host);
		host.Execute("tap " + ui + "RoomWindow/AutoAim");
		StartTests.RunUntil(host, () => CurrentRoom.instance.isAutioAim);
		// The hero's card shows his medals (the seed's chart row: 2 gold, 3 silver, 5 bronze).
		var card = host.ScreenLines().FindAll(x => x.Contains("/Member/Card/Medals/"));
		Assert.Equal(new[] { "Gold: 2", "Silver: 3", "Tong: 5" }, card.ConvertAll(x => x.Substring(x.LastIndexOf('/') + 1)).ToArray());

		// The rival makes his role, joins the room and readies; the hero starts; the rival stands still at his born point.
		int rivalId = rival.MakeRole(server, "Rival", out var game);
		JoinAndStart(host, rival, rivalId, game);
		StartTests.RunUntil(host, () => GameObject.Find("/EquipWindow/Enter") != null, 60);
		host.Execute("tap /EquipWindow/Enter");
		return rivalId;
	}

	/// <summary>
	/// The rival joins the hero's room and readies; the hero starts it, and both go to the room server:
	/// the rival's link there.
	/// </summary>
	internal static Stream JoinAndStart(Example.Host host, Rival rival, int rivalId, Stream game, int members = 2)
	{
		new CsJoinRoom(CurrentRoom.instance.id, string.Empty).Write(game);
		new CsRoomReady(CurrentRoom.instance.id, 1).Write(game);
		StartTests.RunUntil(host, () => CurrentRoom.instance.IsReadyExcept(UserManager.GetUserId()) && CurrentRoom.instance.getUserSize() == members);
		host.Execute("tap /MainUI/UIAnchor/RoomWindow/Ready");
		var admit = rival.Await<com.syvanex.generial.ScLoginRoom>();
		var room = rival.Connect(admit.ip, admit.port);
		new com.syvanex.generial.CsLogin(admit.token, string.Empty, rivalId).Write(room);
		return room;
	}

	[Fact]
	public void HeroShootsRivalDownAndWinsRoomBattle()
	{
		RoomTests.Test((server, host, rival) => {
			int rivalId = StartRoomBattle(server, host, rival);
			// The HUD: the round's time, the hero's ammunition.
			const string hud = "/GameUI(Clone)/BattlePanel/";
			Func<string, string> line = name => host.ScreenLines().Find(x => x.StartsWith(hud + name + ": "));
			StartTests.RunUntil(host, () => line("Timer") != null && line("Ammo") != null);
			string timer = line("Timer"), ammo = line("Ammo");

			BattleTests.Fire(host, 40, () => CurrentRoom.fightResult != null);
			var screen = host.ScreenLines();
			Assert.Contains(hud + "Banner: sprite Banner_GameWin", screen);
			// The HUD heard the fight: the time ran, shots used ammunition, both kills and the score
			// show, and the scoreboard has the deciding kill.
			Assert.NotEqual(timer, line("Timer"));
			Assert.NotEqual(ammo, line("Ammo"));
			Assert.Contains(hud + "Kills: 2", screen);
			StartTests.RunUntil(host, () => line("Score") == hud + "Score: " + client.DataPool.HeroData.score);
			Assert.Contains(screen, x => x.StartsWith("/GameUI(Clone)/StatePanel/") && x.EndsWith("/States: 2/0"));
			AssertWonAndResultsShown(host, rivalId);
		});
	}
}
