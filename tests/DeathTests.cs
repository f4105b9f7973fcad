// Tests: the battle's own panels by taps in a room fight of three (the hero and two plain protocol clients): death and rebirth, the vote-kick, the weapon picker.
using com.syvanex.fight;
using com.syvanex.gclient;
using com.syvanex.login;
using com.syvanex.room;
using com.syvanex.user;
using gnet;
using UnityEngine;
using Xunit;

public class DeathTests
{
	const string ui = "/MainUI/UIAnchor/";

	/// <summary>A member played by a plain protocol client: his role joins the hero's room and readies.</summary>
	internal class Member : RoomBattleTests.Rival
	{
		public int id;
		public System.IO.Stream game, room;

		public Member(GameServer.Server server, string name)
		{
			id = MakeRole(server, name, out game);
			new CsJoinRoom(CurrentRoom.instance.id, string.Empty).Write(game);
			new CsRoomReady(CurrentRoom.instance.id, 1).Write(game);
		}

		/// <summary>The room server's admission: he logs into the fight.</summary>
		public void Enter()
		{
			var admit = Await<com.syvanex.generial.ScLoginRoom>();
			room = Connect(admit.ip, admit.port);
			new com.syvanex.generial.CsLogin(admit.token, string.Empty, id).Write(room);
		}
	}

	/// <summary>
	/// The hero's room on the map whose rule gives rebirth (the room window's next map); the mate
	/// joins his side, the rival the other; the hero starts and enters the fight.
	/// </summary>
	static Example.Host StartFight(GameServer.Server server, out Member mate, out Member rival)
	{
		var host = StartTests.LogInAsVeteran();
		RoomTests.CreateRoom(host);
		// the next maps of the team battle: Yard, then Depot B (one round, with rebirth)
		for (int map = 3; map <= 4; ++map)
		{
			host.Execute("tap " + ui + "RoomWindow/SwitchNext");
			StartTests.RunUntil(host, () => CurrentRoom.instance.mapid == map);
		}

		rival = new Member(server, "Rival");
		mate = new Member(server, "Mate");
		var m = mate;
		StartTests.RunUntil(host, () => CurrentRoom.instance.IsReadyExcept(UserManager.GetUserId()) && CurrentRoom.instance.GetPlayers(1).Count == 2);
		// each member's card in the room window, the mate's beside the hero's
		StartTests.RunUntil(host, () => host.ScreenLines().Contains(ui + "RoomWindow/Police/Member2/Card/Name: Mate"));
		Assert.Contains(ui + "RoomWindow/Police/Member/Card/Name: Veteran", host.ScreenLines());
		Assert.Contains(ui + "RoomWindow/Terrist/Member/Card/Name: Rival", host.ScreenLines());
		host.Execute("tap " + ui + "RoomWindow/Ready");
		rival.Enter();
		mate.Enter();
		StartTests.RunUntil(host, () => GameObject.Find("/EquipWindow/Enter") != null, 60);
		host.Execute("tap /EquipWindow/Enter");
		StartTests.RunUntil(host, () => ClientManager.GetUser() != null && ClientManager.GetUser().alive && ClientManager.GetPlayer(m.id) != null);
		return host;
	}

	/// <summary>The hero leaves the fight (the HUD's settings, Quit, confirmed), unless he is out already: the lobby shows the fight's results.</summary>
	static void Leave(Example.Host host)
	{
		if (Application.loadedLevelName != "MainUI")
		{
			host.Execute("tap /GameUI(Clone)/Settings/Toggle");
			host.Execute("tap /GameUI(Clone)/Settings/Panel/Quit");
			host.Execute("tap /QuitWarning/Confirm");
		}
		StartTests.RunUntil(host, () => Application.loadedLevelName == "MainUI" && GameObject.Find(ui + "Reward/Back") != null);
		host.Execute("tap " + ui + "Reward/Back");
	}

	/// <summary>
	/// A test's fight: the server, the fight started, the job, then the hero leaves and the members
	/// and the server stop.
	/// </summary>
	static void Fight(System.Action<GameServer.Server, Example.Host, Member, Member> job)
	{
		var server = StartTests.StartServer();
		Member mate = null, rival = null;
		try
		{
			var host = StartFight(server, out mate, out rival);
			job(server, host, mate, rival);
			Leave(host);
		}
		finally
		{
			mate?.Dispose();
			rival?.Dispose();
			server.Stop();
		}
	}

	/// <summary>The rival shoots the hero in the head.</summary>
	static void Shoot(Member shooter, int target)
	{
		var at = new Vec3(0, 1, 0);
		new CsShoot(shooter.id, new ShootHit(at, at, new System.Collections.Generic.List<TargetHit> { new TargetHit(target, 1f, 1, at, at) }), 0).Write(shooter.room);
	}

	[Fact]
	public void HeroShotDownWatchesMateAndIsBornAgain()
	{
		Fight((server, host, mate, rival) => {
			int hero = UserManager.GetUserId();

			Shoot(rival, hero);
			StartTests.RunUntil(host, () => GameObject.Find("/DeathWindow/PvP") != null);
			var screen = host.ScreenLines();
			// The killer (the notice line), the countdown to rebirth, the living mate watched.
			Assert.Contains("/GameUI(Clone)/BattlePanel/Notice: Rival > Veteran", screen);
			Assert.Contains(screen, x => x.StartsWith("/DeathWindow/PvP/RebornTime: ") && int.Parse(x.Substring(x.LastIndexOf(' ') + 1)) > 0);
			Assert.Contains("/DeathWindow/PvP/Player/Name: Mate", screen);
			Assert.Contains("/DeathWindow/PvP/Player/Level: LV.1", screen);
			Assert.Same(ClientManager.GetPlayer(mate.id), ASeeker.Target);
			Assert.True(ASeeker.SeekerCamera.gameObject.activeInHierarchy);

			// The countdown ends: he is born again, the death screen is gone and his own view is back.
			StartTests.RunUntil(host, () => ClientManager.GetUser().alive);
			host.Frames(2);
			Assert.Null(GameObject.Find("/DeathWindow"));
			Assert.False(ASeeker.SeekerCamera.gameObject.activeInHierarchy);
		});
	}

	[Fact]
	public void MembersVoteRivalAndHeroOut()
	{
		Fight((server, host, mate, rival) => {
			const string board = "/GameUI(Clone)/StatePanel/";
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(board + "Rebel/Line1/Name: Rival"));

			// The hero's vote: the scoreboard's vote, the rival's line, a reason. One of the two
			// others is not enough.
			host.Execute("tap " + board + "Vote");
			host.Execute("tap " + board + "Rebel/Line1/Vote");
			Assert.Contains("/VoteReason/Reason1/Label: Cheating", host.ScreenLines());
			host.Execute("tap /VoteReason/Reason1");
			Assert.Null(GameObject.Find("/VoteReason"));
			var vote = mate.Await<ScVoteKickout>();
			Assert.Equal(rival.id, vote.roleid);
			Assert.Equal(0, vote.result);
			host.Wait(1);
			Assert.NotNull(ClientManager.GetPlayer(rival.id));

			// The mate votes too: the rival is out of the fight.
			new CsVoteKickout(rival.id, 12001).Write(mate.room);
			StartTests.RunUntil(host, () => ClientManager.GetPlayer(rival.id) == null);
			var screen = host.ScreenLines();
			Assert.Contains("/GameUI(Clone)/BattlePanel/Notice: Rival was voted out", screen);
			Assert.DoesNotContain(board + "Rebel/Line1/Name: Rival", screen);
			Assert.Equal(0, rival.Await<ScVoteKickout>().result);
			Assert.Equal(1, rival.Await<ScVoteKickout>().result);

			// The mate, the only other left, votes the hero out: the room server ends the hero's room
			// connection and refuses its rejoin, so his client closes the fight: he is back in the lobby.
			new CsVoteKickout(UserManager.GetUserId(), 12001).Write(mate.room);
			StartTests.RunUntil(host, () => Application.loadedLevelName == "MainUI" && GameObject.Find(ui + "Reward/Back") != null);
			Assert.False(Status.InBattle);
		});
	}

	[Fact]
	public void WeaponPickerSwitchesHeroToKnife()
	{
		Fight((server, host, mate, rival) => {
			Assert.Equal(11, client.DataPool.HeroData.weaponpos);

			// The weapon button opens the picker; the dagger's button takes the knife in hand.
			host.Execute("tap /OperationWindow/Common/Weapon");
			Assert.True(WeaponPanel.Instance.IsVisible);
			host.Execute("tap /GameUI(Clone)/WeaponPanel/Panel/Dagger");
			Assert.False(WeaponPanel.Instance.IsVisible);
			StartTests.RunUntil(host, () => client.DataPool.HeroData.weaponpos == 50);
			Assert.Equal(13001, client.DataPool.HeroData.weaponid);
			// He holds the knife's model.
			StartTests.RunUntil(host, () => ClientManager.GetUser().weapon is AMelee);

			// The rival comes beside him: the knife's stabs (the fire button) kill him.
			var hero = ClientManager.GetUser();
			ModeTests.Move(server, rival.id, hero.trans.position + hero.trans.forward);
			StartTests.RunUntil(host, () => Vector3.Distance(ClientManager.GetPlayer(rival.id).trans.position, hero.trans.position) < 1.5f);
			BattleTests.Fire(host, 3, () => !client.DataPool.GetPlayerData(rival.id).Alive);
			Assert.False(client.DataPool.GetPlayerData(rival.id).Alive);
		});
	}
}
