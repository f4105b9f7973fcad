// Tests: the social jobs by taps as the seed's veteran (other charts, viewing a player, room invitations, the social window, the clan).
using System;
using System.Linq;
using com.syvanex.login;
using com.syvanex.room;
using UnityEngine;
using Xunit;

/// <summary>
/// The social jobs by taps, as the seed's veteran: the level and qualifying charts, a player viewed
/// from a chart and from a room member's card, a friend invited to the room and the veteran invited
/// to the friend's room (ignored once, then joined), the social window and the clan's members. The
/// friend, the seed's Buddy, is a plain protocol client.
/// </summary>
public class SocialTests
{
	const string UI = "/MainUI/UIAnchor";

	/// <summary>
	/// Each test gets a fresh server and the veteran's login. The finally stops the server even
	/// when an assertion or a Rival's wait throws.
	/// </summary>
	static void Test(Action<GameServer.Server, Example.Host> job)
	{
		var server = StartTests.StartServer();
		// a new start has invited no one yet (the dialog's 20 seconds between two invitations of a player)
		((System.Collections.Generic.Dictionary<int, float>)typeof(GiftPersonDialog).GetField("inviteTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
		try
		{
			job(server, StartTests.LogInAsVeteran());
		}
		finally
		{
			server.Stop();
		}
	}

	/// <summary>The seed's Buddy logged in on a protocol client.</summary>
	static System.IO.Stream LogInBuddy(GameServer.Server server, RoomBattleTests.Rival buddy)
	{
		// Buddy connects on the game port the server reports and logs in with the seed's account.
		// The assert waits for his ScUserInfo and checks that its role id is the seed's Buddy.
		var game = buddy.Connect("127.0.0.1", server.state.gamePort);
		new CsLogin("secret", "buddy$cyyd", 0).Write(game);
		Assert.Equal(server.state.FindRole("Buddy").id, buddy.Await<com.syvanex.user.ScUserInfo>().roleid);
		return game;
	}

	static void Tap(Example.Host host, GameObject go)
	{
		// Taps an object rather than a path, for rows that share one path. UICamera.Tap must
		// report that the tap was taken, and one frame then lets it take effect.
		Assert.True(UICamera.Tap(go));
		host.Frames(1);
	}

	static GameObject RowOf(string list, string name)
	{
		// Every row is named Item(Clone), so a path finds only the first row; here rows are
		// matched by their data's name instead. A name with no row throws, so the test fails at
		// that point and not later.
		var rows = GameObject.Find(list).GetComponent<RankingListMgr>().GetListItems();
		for (int i = 0; i < rows.size; ++i)
			if (rows[i].data.name == name)
				return rows[i].gameObject;
		throw new InvalidOperationException("no row of " + name);
	}

	static void OpenRoom(Example.Host host)
	{
		RoomTests.CreateRoom(host);
	}

	/// <summary>
	/// Waits for the view modal to show the role's name. Then it checks the id, level, rank name
	/// and gold and bronze counts against the server's records for that role.
	/// </summary>
	static void AssertViewing(GameServer.Server server, Example.Host host, GameServer.Role role)
	{
		const string view = UI + "/ViewModal/Panel";
		StartTests.RunUntil(host, () => host.ScreenLines().Contains(view + "/Attributes/Name: " + role.name));
		var screen = host.ScreenLines();
		Assert.Contains(view + "/Attributes/RoleId: " + role.id, screen);
		Assert.Contains(view + "/Attributes/Level: LV." + role.rank, screen);
		Assert.Contains(view + "/Attributes/Rank: " + CsRankMgr.instance.getRank(role.rank).rankName, screen);
		Assert.Contains(view + "/Attributes/Medals/Gold: " + server.state.ChartOf(role.id).goldmedal, screen);
		Assert.Contains(view + "/Attributes/Medals/Bronze: " + server.state.ChartOf(role.id).bronzemedal, screen);
	}

	[Fact]
	public void ShowsOtherChartsWithOwnPlace()
	{
		Test((server, host) => {
			const string win = UI + "/RankingWindow";
			var me = server.state.FindRole("Veteran");
			var buddy = server.state.FindRole("Buddy");
			host.Execute("tap " + UI + "/MainWindow/Ranking");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(win + "/KillPanel/List/Item(Clone)/Name: Buddy"));
			// the kill chart's help, and the team chart's (the friendship's)
			StartTests.OpenAndCloseHelp(host, win + "/KillPanel/Help", UI + "/RankRewardHelp");
			host.Execute("tap " + win + "/Toolbar/Team");
			StartTests.OpenAndCloseHelp(host, win + "/TeamPanel/Help", UI + "/FriendshipHelp");

			host.Execute("tap " + win + "/Toolbar/Level");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(win + "/LevelPanel/List/Item(Clone)/Name: Buddy"));
			var screen = host.ScreenLines();
			// Switching tabs removes every line of the kill panel.
			Assert.DoesNotContain(screen, l => l.StartsWith(win + "/KillPanel/"));
			Assert.Contains(win + "/LevelPanel/List/Item(Clone)/Score: " + buddy.rank, screen);
			Assert.Contains(win + "/LevelPanel/List/Item(Clone)/Score: " + me.rank, screen);
			Assert.Contains(win + "/LevelPanel/Rank: " + TextPool.Get(177, 1), screen);
			// The title joins a TextPool concept, two spaces and the rank name for the veteran's
			// level.
			Assert.Contains(win + "/LevelPanel/Title: " + TextPool.GetConcept(86) + "  " + CsRankMgr.instance.getRank(me.rank).rankName, screen);

			// the qualifying points: the server's order puts the veteran (1200) before Buddy (900)
			host.Execute("tap " + win + "/Toolbar/Score");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(win + "/ScorePanel/List/Item(Clone)/Name: Buddy"));
			screen = host.ScreenLines();
			Assert.Contains(win + "/ScorePanel/Rank: " + TextPool.Get(177, 1), screen);
			// Rows with no name are left out. The rest must follow the server's order and show
			// each role's rankpoint.
			var rows = GameObject.Find(win + "/ScorePanel/List").GetComponentsInChildren<RankingListItem>().Where(r => !string.IsNullOrEmpty(r.data.name)).ToList();
			Assert.Equal(new[] { "Veteran", "Buddy" }, rows.Select(r => r.playerName.text));
			Assert.Equal(new[] { server.state.ChartOf(me.id).rankpoint.ToString(), server.state.ChartOf(buddy.id).rankpoint.ToString() }, rows.Select(r => r.score.text));

			// only friends: the veteran and his friend, whole, on one page
			host.Execute("tap " + win + "/ScorePanel/OnlyFriend");
			// Buddy's row was already on screen before the tap, so the wait also checks the
			// button's pressed state.
			StartTests.RunUntil(host, () => GameObject.Find(win + "/ScorePanel/OnlyFriend").GetComponent<UIImageButton>().isPressed
				&& host.ScreenLines().Contains(win + "/ScorePanel/List/Item(Clone)/Name: Buddy"));
			Assert.Contains(win + "/ScorePanel/Page: 1/1", host.ScreenLines());

			// medals: gold/silver/bronze, and the role's own count from his medals
			var row = server.state.ChartOf(me.id);
			host.Execute("tap " + win + "/Toolbar/Medal");
			// The row shows gold/silver/bronze, for example 2/1/3, and Total gets their sum (6
			// here) through TextPool.
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(win + "/MedalPanel/List/Item(Clone)/Score: " + row.goldmedal + "/" + row.silvermedal + "/" + row.bronzemedal));
			Assert.Contains(win + "/MedalPanel/Total: " + TextPool.Get(180, row.goldmedal + row.silvermedal + row.bronzemedal), host.ScreenLines());
		});
	}

	[Fact]
	public void ViewsPlayerFromChart()
	{
		Test((server, host) => {
			const string panel = UI + "/RankingWindow/LevelPanel";
			var buddy = server.state.FindRole("Buddy");
			host.Execute("tap " + UI + "/MainWindow/Ranking");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/RankingWindow/KillPanel/List/Item(Clone)/Name: Buddy"));
			host.Execute("tap " + UI + "/RankingWindow/Toolbar/Level");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(panel + "/List/Item(Clone)/Name: Buddy"));
			// Rows share one path, so Buddy's row is tapped as an object before CheckEquip views
			// the selected row.
			Tap(host, RowOf(panel + "/List", "Buddy"));
			host.Execute("tap " + panel + "/CheckEquip");
			AssertViewing(server, host, buddy);

			// his equipment cell opens the item's detail
			host.Execute("tap " + UI + "/ViewModal/Panel/Close");
			// The view's panel must be gone before the next row is selected.
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/ViewModal/Panel") == null);
			Tap(host, RowOf(panel + "/List", "Veteran"));
			host.Execute("tap " + panel + "/CheckEquip");
			AssertViewing(server, host, server.state.FindRole("Veteran"));
			// The veteran's slot 11 equipment on the server names the item. Single throws unless
			// he has exactly one item in that slot.
			var item = GameData.instance.getItem(server.state.ChartOf(UserManager.GetUserId()).equip.Single(e => e.slot == 11).id);
			// The equipment cell is waited on separately, after AssertViewing has checked the
			// attributes.
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/ViewModal/Panel/Equips/Carousel/Page/Main/Name: " + item.name));
			host.Execute("tap " + UI + "/ViewModal/Panel/Equips/Carousel/Page/Main");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/PackItem/Name: " + item.name));
		});
	}

	[Fact]
	public void ViewsPlayerFromRoomMemberCard()
	{
		// The Rival is created outside Test and disposed by the using inside it. Its connection is
		// therefore closed before the finally stops the server.
		var buddy = new RoomBattleTests.Rival();
		Test((server, host) => {
			using (buddy)
			{
				OpenRoom(host);
				var game = LogInBuddy(server, buddy);
				new CsJoinRoom(CurrentRoom.instance.id, string.Empty).Write(game);
				// The client's room data must first list one player for 2, and only then must the
				// Terrist card show Buddy.
				StartTests.RunUntil(host, () => CurrentRoom.instance.GetPlayers(2).Count == 1);
				StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/RoomWindow/Terrist/Member/Card/Name: Buddy"));

				host.Execute("tap " + UI + "/RoomWindow/Terrist/Member/Card");
				StartTests.RunUntil(host, () => GameObject.Find(UI + "/BattleRoomDialog/View") != null);
				host.Execute("tap " + UI + "/BattleRoomDialog/View");
				// View closes the member dialog in the same tap, before the view modal is checked.
				Assert.Null(GameObject.Find(UI + "/BattleRoomDialog"));
				AssertViewing(server, host, server.state.FindRole("Buddy"));
			}
		});
	}

	[Fact]
	public void InvitesFriendToRoomAndJoinsFriendsRoom()
	{
		var buddy = new RoomBattleTests.Rival();
		Test((server, host) => {
			using (buddy)
			{
				var game = LogInBuddy(server, buddy);
				int buddyId = server.state.FindRole("Buddy").id;
				// Buddy must show as online in the client's friend list before the room's Invite
				// list is opened.
				StartTests.RunUntil(host, () => FriendManager.getFriends().Single(f => f.roleid == buddyId).online);

				// the owner's Invite lists the online friend; his invitation reaches the friend
				OpenRoom(host);
				host.Execute("tap " + UI + "/RoomWindow/Invite");
				const string pick = UI + "/GiftSelectPerson";
				StartTests.RunUntil(host, () => host.ScreenLines().Contains(pick + "/List/Item(Clone)/Name: Buddy"));
				Assert.Contains(pick + "/List/Item(Clone)/Status: " + TextPool.Get(107), host.ScreenLines());
				host.Execute("tap " + pick + "/List/Item(Clone)");
				host.Execute("tap " + pick + "/Invite");
				// Await reads Buddy's stream until the invitation arrives. Its room must be the
				// veteran's room and its inviter the veteran.
				var invite = buddy.Await<ScRoomInvite>();
				Assert.Equal(CurrentRoom.instance.id, invite.roomid);
				Assert.Equal(UserManager.GetUserId(), invite.roleid);
				host.Execute("tap " + pick + "/Cancel");

				// back in the lobby, Buddy's room invites the veteran: ignored once, then agreed to
				host.Execute("tap " + UI + "/Toolbar/Battle");
				// Leaving the room is confirmed by CurrentRoom's info going null before Buddy
				// creates his own room.
				StartTests.RunUntil(host, () => CurrentRoom.instance.roomInfo == null);
				new CsCreateRoom(1).Write(game);
				// Buddy's ScJoinRoom gives the new room's id, which is used for both invitations
				// and the final check.
				int roomid = buddy.Await<ScJoinRoom>().roomid;
				const string dialog = UI + "/GameInvitation";
				new CsRoomInvite(UserManager.GetUserId(), roomid).Write(game);
				StartTests.RunUntil(host, () => host.ScreenLines().Contains(dialog + "/List/Item(Clone)/Name: Buddy"));
				host.Wait(1);
				host.Execute("tap " + dialog + "/Ignore");
				Assert.Null(GameObject.Find(dialog));
				// Ignoring closes the dialog at once and leaves the veteran in no room.
				Assert.Null(CurrentRoom.instance.roomInfo);

				// Sending the same invitation again must bring the dialog back after it was
				// ignored.
				new CsRoomInvite(UserManager.GetUserId(), roomid).Write(game);
				StartTests.RunUntil(host, () => host.ScreenLines().Contains(dialog + "/List/Item(Clone)/Name: Buddy"));
				host.Wait(1);
				host.Execute("tap " + dialog + "/Agree");
				StartTests.RunUntil(host, () => GameObject.Find(UI + "/RoomWindow/Ready") != null && CurrentRoom.instance.roomInfo != null);
				Assert.Null(GameObject.Find(dialog));
				Assert.Equal(roomid, CurrentRoom.instance.id);
				// The room joined is Buddy's, since its id and its owner both match.
				Assert.Equal(buddyId, CurrentRoom.instance.ownerid);
			}
		});
	}

	[Fact]
	public void OpensSocialWindowAndItsEntries()
	{
		Test((server, host) => {
			const string social = UI + "/SocialWindow/Toolbar";
			host.Execute("tap " + UI + "/Toolbar/Social");
			StartTests.RunUntil(host, () => GameObject.Find(social + "/Friend") != null);
			// The social window is the current window while its toolbar is up, and choosing Friend
			// removes it.
			Assert.Same(GameObject.Find(UI + "/SocialWindow").GetComponent<Window>(), WindowMgr.current);
			host.Execute("tap " + social + "/Friend");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/FriendWindow/List/Item(Clone)/Name: Buddy"));
			Assert.Null(GameObject.Find(UI + "/SocialWindow"));

			host.Execute("tap " + UI + "/Toolbar/Social");
			StartTests.RunUntil(host, () => GameObject.Find(social + "/Ranking") != null);
			host.Execute("tap " + social + "/Ranking");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/RankingWindow/KillPanel/List/Item(Clone)/Name: Buddy"));
		});
	}

	[Fact]
	public void ClanMemberSeesClanAndJoinsMembersRoom()
	{
		var buddy = new RoomBattleTests.Rival();
		Test((server, host) => {
			using (buddy)
			{
				// The server's record of the veteran's clan gives the expected name, member count,
				// capacity and notice.
				var clan = server.state.SocietyOf(UserManager.GetUserId());
				const string info = UI + "/NewClanWindow/Panels/Info";
				var game = LogInBuddy(server, buddy);
				new CsCreateRoom(1).Write(game);
				int roomid = buddy.Await<ScJoinRoom>().roomid;
				int buddyId = server.state.FindRole("Buddy").id;
				// Two waits come before the clan window opens. Buddy's friend entry must show the
				// FRIEND fight type once his room exists, and the clan must count two online
				// roles.
				StartTests.RunUntil(host, () => FriendManager.getFriends().Single(f => f.roleid == buddyId).fightType == (int)FightType.FRIEND);
				StartTests.RunUntil(host, () => SocietyManager.OnlineRoles.Count == 2);

				host.Execute("tap " + UI + "/Toolbar/Social");
				StartTests.RunUntil(host, () => GameObject.Find(UI + "/SocialWindow/Toolbar/Clan") != null);
				host.Execute("tap " + UI + "/SocialWindow/Toolbar/Clan");
				StartTests.RunUntil(host, () => host.ScreenLines().Contains(info + "/List/Item(Clone)/Name: Buddy"));
				var screen = host.ScreenLines();
				Assert.Contains(info + "/Name: " + clan.name, screen);
				// Members reads count/capacity, for example 2/30.
				Assert.Contains(info + "/Members: " + clan.members.Count + "/" + clan.capacity, screen);
				Assert.Contains(info + "/Notice: " + clan.notice, screen);
				Assert.Contains(info + "/Online: 2", screen);
				Assert.Contains(info + "/List/Item(Clone)/Name: Veteran", screen);

				// the member in a room: Join takes the veteran there
				var rows = GameObject.Find(info + "/List").GetComponent<FriendListMgr>().GetListItems();
				GameObject row = null;
				for (int i = 0; i < rows.size; ++i)
					if (rows[i].data.roleid == buddyId)
						row = rows[i].gameObject;
				Tap(host, row);
				host.Execute("tap " + info + "/Toolbar/Join");
				StartTests.RunUntil(host, () => GameObject.Find(UI + "/RoomWindow/Ready") != null && CurrentRoom.instance.roomInfo != null);
				Assert.Equal(roomid, CurrentRoom.instance.id);
			}
		});
	}

	[Fact]
	public void ConfirmsJoiningRoomWithEquipmentLimit()
	{
		var buddy = new RoomBattleTests.Rival();
		Test((server, host) => {
			using (buddy)
			{
				RoomTests.OpenLine(host, 1);

				// Buddy's room on the veteran's line asks for an item the veteran doesn't hold
				var game = LogInBuddy(server, buddy);
				new CsCreateRoom(FightManager.currentLine).Write(game);
				var detail = buddy.Await<ScRoomDetail>();
				// Special rule 2 names an item the veteran must not hold. Buddy then sets his
				// room's equip limit to that rule and waits for the changed detail.
				var rule = CsGameRuleMgr.instance.GetSpecialRule(2);
				Assert.False(DepotManager.Contains(rule.itemid));
				detail.roominfo.equiplimitid = rule.id;
				new CsChangeRoom(detail.roomid, detail.roominfo).Write(game);
				buddy.Await<ScRoomDetail>();
				StartTests.RunUntil(host, () => GameObject.Find(UI + "/LobbyWindow/List/Item(Clone)") != null);
				host.Execute("tap " + UI + "/LobbyWindow/List/Item(Clone)");
				host.Execute("tap " + UI + "/LobbyWindow/Join");
				StartTests.RunUntil(host, () => GameObject.Find(UI + "/ConfirmJoin/Yes") != null);
				// The confirmation comes before any join, so the veteran has no room until Yes is
				// tapped.
				Assert.Null(CurrentRoom.instance.roomInfo);
				host.Execute("tap " + UI + "/ConfirmJoin/Yes");
				StartTests.RunUntil(host, () => GameObject.Find(UI + "/RoomWindow/Ready") != null && CurrentRoom.instance.roomInfo != null);
				Assert.Null(GameObject.Find(UI + "/ConfirmJoin"));
				Assert.Equal(detail.roomid, CurrentRoom.instance.id);
			}
		});
	}

	[Fact]
	public void InvitesFriendToQualifyingTeamAndJoinsFriendsTeam()
	{
		var buddy = new RoomBattleTests.Rival();
		Test((server, host) => {
			using (buddy)
			{
				const string window = UI + "/QualifyingWindow";
				var game = LogInBuddy(server, buddy);
				int buddyId = server.state.FindRole("Buddy").id, me = UserManager.GetUserId();
				StartTests.RunUntil(host, () => FriendManager.getFriends().Single(f => f.roleid == buddyId).online);
				host.Execute("tap " + UI + "/Toolbar/Battle");
				host.Wait(1);
				host.Execute("tap " + UI + "/BattleWindow/Toolbar/Qualifying");
				// The qualifying window is ready once the veteran's card fills slot 1.
				StartTests.RunUntil(host, () => host.ScreenLines().Contains(window + "/Slot1/Card/Name: Veteran"));

				// the team's Invite: the friend gets the invitation and, agreeing, fills the second slot
				host.Execute("tap " + window + "/Invite");
				const string pick = UI + "/GiftSelectPerson";
				StartTests.RunUntil(host, () => host.ScreenLines().Contains(pick + "/List/Item(Clone)/Name: Buddy"));
				host.Execute("tap " + pick + "/List/Item(Clone)");
				host.Execute("tap " + pick + "/Invite");
				Assert.Equal(me, buddy.Await<com.syvanex.fight.ScRankInvite>().roleid);
				host.Execute("tap " + pick + "/Cancel");
				// Buddy answers the invitation with CsRankInviteResp(1, me), which must put his
				// card in slot 2.
				new com.syvanex.fight.CsRankInviteResp(1, me).Write(game);
				StartTests.RunUntil(host, () => host.ScreenLines().Contains(window + "/Slot2/Card/Name: Buddy"));

				// Buddy's own team invites the veteran, who agrees and is in Buddy's team
				new com.syvanex.fight.CsRankCreate(0).Write(game);
				// Once Buddy creates his own team, the veteran's team must no longer contain him.
				StartTests.RunUntil(host, () => !RankManager.contains(buddyId));
				new com.syvanex.fight.CsRankInvite(me, 0).Write(game);
				const string dialog = UI + "/GameInvitation";
				StartTests.RunUntil(host, () => host.ScreenLines().Contains(dialog + "/List/Item(Clone)/Name: Buddy"));
				host.Wait(1);
				host.Execute("tap " + dialog + "/Agree");
				// Agreeing puts the veteran in Buddy's team, with Buddy as its owner and the
				// veteran as a member.
				StartTests.RunUntil(host, () => RankManager.IsOwner(buddyId) && RankManager.contains(me));
				Assert.Null(GameObject.Find(dialog));
			}
		});
	}
}
