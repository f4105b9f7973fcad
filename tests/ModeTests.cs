using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Net.Sockets;
using client;
using com.syvanex.gclient;
using com.syvanex.login;
using com.syvanex.protocol;
using com.syvanex.protocol.MSG;
using com.syvanex.room;
using com.syvanex.user;
using com.syvinex.math;
using UnityEngine;
using Xunit;

/// <summary>
/// The room fight's modes as the example plays them: the hero creates a room, sets its mode (the
/// owner's mode change), the rival (a plain protocol client, on the rebel side) joins and readies,
/// the hero starts, and the mode plays to the lobby's results dialog.
/// </summary>
public class ModeTests
{
	const string ui = "/MainUI/UIAnchor/";

	/// <summary>
	/// The room of the mode from the lobby (Battle -> Line -> Create -> PvP, then the room window's
	/// Mode and the mode's family and row), the other members and the rival in it, the fight started and entered;
	/// the rival's role id.
	/// </summary>
	static int EnterFight(Example.Host host, GameServer.Server server, RoomBattleTests.Rival rival, int mode, out Stream room, params string[] others)
	{
		RoomTests.CreateRoom(host);
		host.Execute("tap " + ui + "RoomWindow/AutoAim");
		StartTests.RunUntil(host, () => CurrentRoom.instance.isAutioAim);
		ChooseMode(host, mode == 2 ? 2 : mode == 5 ? 3 : 4, mode);

		// the other members, who join and ready before the rival
		var members = others.Select(name => new DeathTests.Member(server, name)).ToList();
		int rivalId = rival.MakeRole(server, "Rival", out var game);
		room = RoomBattleTests.JoinAndStart(host, rival, rivalId, game, 2 + members.Count);
		members.ForEach(m => m.Enter());
		Assert.Equal(mode, CurrentRoom.instance.gamemode);
		StartTests.RunUntil(host, () => GameObject.Find("/EquipWindow/Enter") != null, 60);
		host.Execute("tap /EquipWindow/Enter");
		return rivalId;
	}

	/// <summary>
	/// The room's Mode: the mode's family (2 bomb, 3 biochemistry, 4 item mode, 5 hide-and-seek), then
	/// its mode, which the room then plays.
	/// </summary>
	internal static void ChooseMode(Example.Host host, int family, int mode)
	{
		host.Execute("tap " + ui + "RoomWindow/Mode");
		StartTests.RunUntil(host, () => host.ScreenLines().Contains(ui + "ModeSelectNew/Modes/Item(Clone)/Name: Team battle"));
		host.Execute("tap " + ui + "ModeSelectNew/Families/Item(Clone)[" + family + "]");
		StartTests.RunUntil(host, () => host.ScreenLines().Contains(ui + "ModeSelectNew/Modes/Item(Clone)/Name: " + CsGameRuleMgr.instance.getMode(mode).name));
		host.Execute("tap " + ui + "ModeSelectNew/Modes/Item(Clone)");
		StartTests.RunUntil(host, () => CurrentRoom.instance.gamemode == mode);
	}

	/// <summary>The rival's place as his client reports it (the room's position sync, UDP).</summary>
	internal static void Move(GameServer.Server server, int rivalId, Vector3 pos)
	{
		byte[] frame = new CsRoleStatusReport(rivalId, new RoleSyncStatus(new Vec4(0, 0, 0, 1), pos.toBean(), Vector3.zero.toBean()), 0).Encode();
		using (var udp = new UdpClient())
			udp.Send(frame, frame.Length, "127.0.0.1", server.state.roomPort);
	}

	/// <summary>The server's draws (the first infected, spawn points) take the last of the choices.</summary>
	class LastChoice : System.Random
	{
		public override int Next(int maxValue)
		{
			return maxValue - 1;
		}
	}

	/// <summary>The fight's end: the lobby's results dialog shows the hero's win.</summary>
	static void AssertWonAndResultsShown(Example.Host host)
	{
		StartTests.RunUntil(host, () => CurrentRoom.fightResult != null, 60);
		Assert.True(CurrentRoom.instance.isMyWin);
		StartTests.RunUntil(host, () => Application.loadedLevelName == "MainUI" && host.ScreenLines().Contains(ui + "Reward/Result: sprite Icon_Victory"));
		host.Execute("tap " + ui + "Reward/Back");
	}

	/// <summary>
	/// Bomb: the rival carries the bomb; the first round he plants it at the far site and it blows
	/// up (the rebels' round), the second at the site by the police, where the hero defuses it (the
	/// police's round); the third the hero shoots him down and wins the fight.
	/// </summary>
	[Fact]
	public void BombIsPlantedExplodesAndIsDefused()
	{
		RoomTests.Test((server, host, rival) => {
			server.state.battle.prepareTime = 3;
			int rivalId = EnterFight(host, server, rival, GameMode.BombKill, out Stream room);
			Assert.True(GameObject.Find("/GameElements/Sites/A").activeInHierarchy);

			StartTests.RunUntil(host, () => Status.BombPicker == rivalId);
			Move(server, rivalId, new Vector3(0f, 0.08f, 8f));
			StartTests.RunUntil(host, () => Status.BombPlanted);
			StartTests.RunUntil(host, () => Array.Exists(UnityEngine.Object.FindObjectsOfType<AExplosive>(), x => x.planted && x.gameObject.activeInHierarchy && x.transform.position.z > 7f));
			StartTests.RunUntil(host, () => Status.TerristWins == 1, 60);
			Assert.Equal(0, Status.PoliceWins);

			StartTests.RunUntil(host, () => Status.BombPicker == rivalId, 30);
			if (GameObject.Find("/EquipWindow/Enter") != null)
				host.Execute("tap /EquipWindow/Enter");
			Move(server, rivalId, new Vector3(0f, 0.08f, -10f));
			StartTests.RunUntil(host, () => Status.BombPlanted);
			StartTests.RunUntil(host, () => Status.BombOpering && Status.BombOperator == UserManager.GetUserId());
			StartTests.RunUntil(host, () => Status.PoliceWins == 1);
			Assert.Equal(1, Status.TerristWins);

			StartTests.RunUntil(host, () => Status.BombPicker == rivalId, 30);
			if (GameObject.Find("/EquipWindow/Enter") != null)
				host.Execute("tap /EquipWindow/Enter");
			BattleTests.Fire(host, 40, () => CurrentRoom.fightResult != null);
			Assert.Equal(1, CurrentRoom.fightResult.winside);
			AssertWonAndResultsShown(host);
		});
	}

	/// <summary>
	/// Biochemistry in a room of seven: all start human, the seven on the scoreboard's alliance lines, the health box
	/// by their spawn point is taken; after the lead-in the server infects the rival (the matrix, born again a
	/// zombie), his hit infects the hero and the others, and with no human left the zombies win.
	/// </summary>
	[Fact]
	public void BiochemRoundInfectsAndZombiesWin()
	{
		RoomTests.Test((server, host, rival) => {
			server.state.battle.prepareTime = 3;
			typeof(GameServer.RoomService).GetField("random", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(server.room, new LastChoice());
			int rivalId = EnterFight(host, server, rival, Judger.ModeBiochemistry, out Stream room, "Amy", "Bob", "Cid", "Dan", "Eve");
			int heroId = UserManager.GetUserId();
			Assert.Equal(1, DataPool.HeroSide);
			StartTests.RunUntil(host, () => DataPool.GetPlayerDatas(1).Count == 7);
			StartTests.RunUntil(host, () => host.ScreenLines().Count(x => x.StartsWith("/GameUI(Clone)/StatePanel/Alliance/Line") && x.Contains("/Name: ") && !x.EndsWith(": ")) == 7);
			// the health box dropped by the spawn point is taken
			Func<bool> box = () => Array.Exists(UnityEngine.Object.FindObjectsOfType<AItemPicker>(), x => x.type == ItemType.BiochemBox && x.gameObject.activeInHierarchy);
			StartTests.RunUntil(host, box);
			StartTests.RunUntil(host, () => !box());

			StartTests.RunUntil(host, () => DataPool.MatrixRoleid == rivalId && DataPool.IsZombie(rivalId));
			Assert.False(DataPool.IsZombie(heroId));
			var hits = DataPool.GetPlayerDatas(1).Select(x => new TargetHit(x.roleid, 3f, 2, Vector3.zero.toBean(), Vector3.zero.toBean())).ToList();
			new CsShoot(rivalId, new ShootHit { position = Vector3.zero.toBean(), dir = Vector3.forward.toBean(), targets = hits }, 0).Write(room);
			StartTests.RunUntil(host, () => DataPool.IsZombie(heroId));

			StartTests.RunUntil(host, () => CurrentRoom.fightResult != null);
			Assert.Equal(2, CurrentRoom.fightResult.winside);
			Assert.Equal(6, CurrentRoom.fightResult.resulttable[rivalId].killcount);
			StartTests.RunUntil(host, () => Application.loadedLevelName == "MainUI" && host.ScreenLines().Contains(ui + "Reward/Mode: Biochemistry"));
			Assert.Contains(ui + "Reward/WinZombie: sprite Icon_WinZombie", host.ScreenLines());
			Assert.Null(GameObject.Find(ui + "Reward/WinHuman"));
			host.Execute("tap " + ui + "Reward/Back");
		});
	}

	/// <summary>
	/// Item mode: the props dropped at the round's start; the hero, born by one, picks it up (a
	/// teleport skill on the HUD), uses it and is moved where he looks; then he shoots the rival
	/// down each round and wins.
	/// </summary>
	[Fact]
	public void ItemModePropIsPickedUpAndItsSkillUsed()
	{
		RoomTests.Test((server, host, rival) => {
			server.state.battle.prepareTime = 3;
			int rivalId = EnterFight(host, server, rival, 6, out Stream room);

			const string skill = "/GameUI(Clone)/ItemModePanel/Skill1";
			StartTests.RunUntil(host, () => GameObject.Find(skill) != null);
			Assert.Contains(skill + ": sprite Prop_7", host.ScreenLines());
			var hero = ClientManager.GetUser();
			Vector3 from = hero.trans.position;
			host.Execute("tap " + skill);
			Assert.Null(GameObject.Find(skill));
			StartTests.RunUntil(host, () => Vector3.Distance(hero.trans.position, from) > 5f);


			// the rival comes to stand ahead of him, and he shoots him down each round
			for (int i = 0; i < 10; i++) {
				Move(server, rivalId, hero.trans.position + Vector3.forward * 12f);
				host.Wait(0.2f);
			}
			BattleTests.Fire(host, 40, () => CurrentRoom.fightResult != null);
			Assert.Equal(2, CurrentRoom.fightResult.resulttable[rivalId].diecount);
			AssertWonAndResultsShown(host);
		});
	}
}
