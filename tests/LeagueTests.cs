// Tests: the league by taps (the lobby's League button): its home, chart and hall of fame, a team's sign-up, founding a team, a league fight's winners.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.syvanex.login;
using com.syvanex.society;
using com.syvanex.user;
using gnet;
using UnityEngine;
using Xunit;

public class LeagueTests
{
	const string UI = "/MainUI/UIAnchor/";
	const string Window = UI + "MatchWindow/";

	static void OpenLeague(Example.Host host)
	{
		host.Execute("tap " + UI + "MainWindow/Match");
		StartTests.RunUntil(host, () => GameObject.Find(Window + "HomePanel") != null);
	}

	[Fact]
	public void BrowsesHomeChartSearchAndHallOfFame()
	{
		var server = StartTests.StartServer();
		try
		{
			var host = StartTests.LogInAsVeteran();
			OpenLeague(host);
			// The season's qualifier is ahead; the veteran has no team.
			var screen = host.ScreenLines();
			Assert.Contains(Window + "HomePanel/Qualify/TimeTip: " + TextPool.Get(30062), screen);
			Assert.NotNull(GameObject.Find(Window + "HomePanel/NonTeam/Create"));
			Assert.Null(GameObject.Find(Window + "HomePanel/OwnTeam"));
			// The team rule's and the qualifier's help.
			StartTests.OpenAndCloseHelp(host, Window + "HomePanel/NonTeam/TeamRule", UI + "MatchTeamRuleHelp");
			StartTests.OpenAndCloseHelp(host, Window + "HomePanel/Qualify/Rule", UI + "MatchQualifyHelp");

			// The chart lists the teams by points; a search picks the team of that name, and none for a name that isn't there.
			host.Execute("tap " + Window + "Tabs/Rank");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(Window + "RankPanel/List/Item(Clone)/Name: Foxes"));
			var items = GameObject.Find(Window + "RankPanel/List").GetComponentsInChildren<MatchRankItem>();
			Assert.Equal(new[] { "Hawks", "Foxes" }, items.OrderBy(x => x.data.rank).Select(x => x.Name.text));
			foreach (var name in new[] { "Nobody", "Foxes" })
			{
				host.Execute("tap " + Window + "RankPanel/Search");
				host.Execute("type " + UI + "SearchClanModal/Input " + name);
				host.Execute("tap " + UI + "SearchClanModal/Search");
				host.Wait(1);
				Assert.Equal(name == "Foxes" ? 1 : 0, items.Count(x => x.selected));
			}
			Assert.True(items.Single(x => x.selected).data.name == "Foxes");

			// The hall of fame: the last season's champion and runner-up, and the champion's members.
			host.Execute("tap " + Window + "Tabs/Hall");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(Window + "HallPanel/Second: Foxes"));
			Assert.Contains(Window + "HallPanel/First: Hawks", host.ScreenLines());
			host.Execute("tap " + Window + "HallPanel/First");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "HallofFameMembers") != null);
			screen = host.ScreenLines();
			Assert.Contains(UI + "HallofFameMembers/Record: " + TextPool.Get(762, 1), screen);
			Assert.Contains(UI + "HallofFameMembers/Member1: Buddy", screen);
			Assert.Contains(UI + "HallofFameMembers/Member2: Veteran", screen);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void CaptainTakesApplicantAndSignsTeamUp()
	{
		var server = StartTests.StartServer();
		var applicant = new RoomBattleTests.Rival();
		try
		{
			// The veteran captains a team of three (two of its members offline).
			var state = server.state;
			foreach (var name in new[] { "Owl", "Crow" })
				state.roles.Add(new GameServer.Role { id = state.roles.Max(x => x.id) + 1, name = name });
			state.leagueTeams.Add(new GameServer.LeagueTeam { id = 9, name = "Eagles", members = { 10001, state.FindRole("Owl").id, state.FindRole("Crow").id } });
			var host = StartTests.LogInAsVeteran();
			OpenLeague(host);
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(Window + "HomePanel/OwnTeam/Members/Member3/Name: Crow"));
			Assert.Contains(Window + "HomePanel/OwnTeam/TeamName: " + TextPool.GetConcept(135) + ": Eagles", host.ScreenLines());

			// Three members are too few to sign up: the server refuses.
			host.Execute("tap " + Window + "HomePanel/Qualify/Apply");
			host.Execute("tap " + UI + "ConfirmBox/Yes");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "Callboard/Label: " + TextPool.Get(779)));
			Assert.NotNull(GameObject.Find(Window + "HomePanel/Qualify/Apply"));

			// A player asks to join; the captain accepts him in the dialog that shows it.
			int id = applicant.MakeRole(server, "Lynx", out var game);
			new CsLeagueJoin(9).Write(game);
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "NewMemberLeague/Name: Lynx"));
			host.Execute("tap " + UI + "NewMemberLeague/Accept");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(Window + "HomePanel/OwnTeam/Members/Member4/Name: Lynx"));
			Assert.Contains(id, state.LeagueTeamOf(10001).members);

			// Four members: the team is signed up, and the qualifier's play button takes the apply's place.
			host.Execute("tap " + Window + "HomePanel/Qualify/Apply");
			host.Execute("tap " + UI + "ConfirmBox/Yes");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "Callboard/Label: " + TextPool.Get(780)));
			Assert.NotNull(GameObject.Find(Window + "HomePanel/Qualify/Play"));
			Assert.Null(GameObject.Find(Window + "HomePanel/Qualify/Apply"));
			Assert.Equal(0, state.LeagueTeamOf(10001).issign);
			// At once the team shows signed, with the season's fights, and Play can be tapped.
			var screen = host.ScreenLines();
			Assert.Contains(Window + "HomePanel/OwnTeam/TeamState: " + TextPool.Get(30057, state.leagueFights), screen);
			Assert.Contains(Window + "HomePanel/Qualify/Play/Label: " + TextPool.Get(30044), screen);
			Assert.True(GameObject.Find(Window + "HomePanel/Qualify/Play").GetComponent<UIButton>().isEnabled);

			// The substitutes not sent yet, Candidate shows first; once they are sent, Invite, also when the window opens again.
			host.Execute("tap " + Window + "HomePanel/OwnTeam/Candidate");
			host.Execute("tap " + UI + "MatchCandidate/Send");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "Callboard/Label: " + TextPool.Get(790)));
			Assert.NotNull(GameObject.Find(Window + "HomePanel/OwnTeam/Invite"));
			host.Execute("tap " + UI + "Toolbar/Main");
			OpenLeague(host);
			Assert.NotNull(GameObject.Find(Window + "HomePanel/OwnTeam/Invite"));
			Assert.Null(GameObject.Find(Window + "HomePanel/OwnTeam/Candidate"));
		}
		finally
		{
			applicant.Dispose();
			server.Stop();
		}
	}

	[Fact]
	public void FullTeamShowsItsAction()
	{
		var server = StartTests.StartServer();
		try
		{
			// The veteran's team fills all five member slots; its substitutes not sent, Candidate shows.
			var state = server.state;
			var names = new[] { "Owl", "Crow", "Lynx", "Bear" };
			foreach (var name in names)
				state.roles.Add(new GameServer.Role { id = state.roles.Max(x => x.id) + 1, name = name });
			var team = new GameServer.LeagueTeam { id = 9, name = "Eagles", members = { 10001 } };
			team.members.AddRange(names.Select(x => state.FindRole(x).id));
			state.leagueTeams.Add(team);
			var host = StartTests.LogInAsVeteran();
			OpenLeague(host);
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(Window + "HomePanel/OwnTeam/Members/Member5/Name: Bear"));
			Assert.NotNull(GameObject.Find(Window + "HomePanel/OwnTeam/Candidate"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void LeagueFightEndsWithDayWinners()
	{
		var server = StartTests.StartServer();
		var players = Enumerable.Range(0, 4).Select(_ => new RoomBattleTests.Rival()).ToList();
		try
		{
			// The veteran's signed team and its three members online; a rival's signed team of one.
			var games = new Stream[4];
			var ids = new[] { "Owl", "Crow", "Lynx", "Rival" }.Select((name, i) => players[i].MakeRole(server, name, out games[i])).ToArray();
			var state = server.state;
			state.leagueTeams.Add(new GameServer.LeagueTeam { id = 9, name = "Eagles", issign = 0, leftfightnum = 3, members = { 10001, ids[0], ids[1], ids[2] } });
			state.leagueTeams.Add(new GameServer.LeagueTeam { id = 10, name = "Wolves", issign = 0, leftfightnum = 3, members = { ids[3] } });
			var host = StartTests.LogInAsVeteran();
			OpenLeague(host);

			// Play forms the league's team of the online members, which readies in its window; the rival's team is matched to it.
			StartTests.RunUntil(host, () => GameObject.Find(Window + "HomePanel/Qualify/Play") != null);
			host.Execute("tap " + Window + "HomePanel/Qualify/Play");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "QualifyingWindow/Ready") != null && RankManager.rankplayers.Count == 4);
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "QualifyingWindow/LeagueScore: " + TextPool.Get(30061, 0)));
			Assert.Contains(UI + "QualifyingWindow/Remain: " + TextPool.Get(561, 3), host.ScreenLines());
			host.Execute("tap " + UI + "QualifyingWindow/Ready");
			new CsLeagueRank().Write(games[3]);
			new com.syvanex.fight.CsRankReady(0, 2).Write(games[3]);
			for (int i = 0; i < 4; ++i)
			{
				var admit = players[i].Await<com.syvanex.generial.ScLoginRoom>();
				new com.syvanex.generial.CsLogin(admit.token, string.Empty, ids[i]).Write(players[i].Connect(admit.ip, admit.port));
			}

			// The hero shoots the rival down; the fight's results, then the day's winners: the hero's team.
			StartTests.RunUntil(host, () => GameObject.Find("/EquipWindow/Enter") != null, 60);
			host.Execute("tap /EquipWindow/Enter");
			for (int i = 0; i < 40 && CurrentRoom.fightResult == null; ++i)
			{
				var me = ClientManager.GetPlayer(UserManager.GetUserId());
				var foe = ClientManager.GetPlayer(ids[3]);
				if (me != null && me.alive && foe != null && foe.alive)
					QualifyingTests.TurnTo(host, QualifyingTests.Level(foe));
				BattleTests.Fire(host, 1, () => CurrentRoom.fightResult != null);
			}
			const string winner = UI + "MatchResult/Champions/Item(Clone)/Name: ";
			StartTests.RunUntil(host, () => host.ScreenLines().Count(x => x.StartsWith(winner)) == 4, 60);
			var screen = host.ScreenLines();
			foreach (var name in new[] { "Veteran", "Owl", "Crow", "Lynx" })
				Assert.Contains(winner + name, screen);
			Assert.Contains(UI + "MatchResult/Prize/Name: " + GameData.instance.getItem(1001).name, screen);
			StartTests.OpenAndCloseHelp(host, UI + "MatchResult/Check", UI + "FriendshipHelp");
			RoomBattleTests.AssertWonAndResultsShown(host, ids[3]);
		}
		finally
		{
			players.ForEach(x => x.Dispose());
			server.Stop();
		}
	}

	/// <summary>The row of the list that shows that name: the path a finger taps, "Item(Clone)[n]".</summary>
	static string Row(string list, string name)
	{
		int n = 0;
		if (GameObject.Find(list) == null)
			return null;
		foreach (Transform row in GameObject.Find(list).transform)
			if (row.name == "Item(Clone)" && row.gameObject.activeInHierarchy)
			{
				++n;
				if (row.Find("Name").GetComponent<UILabel>().text == name)
					return list + "/Item(Clone)[" + n + "]";
			}
		return null;
	}

	[Fact]
	public void InvitationsFoundTeam()
	{
		var server = StartTests.StartServer();
		var friends = Enumerable.Range(0, 4).Select(_ => new RoomBattleTests.Rival()).ToList();
		try
		{
			// Four online friends of the veteran.
			var names = new[] { "Owl", "Crow", "Lynx", "Bear" };
			var games = new Stream[4];
			var ids = names.Select((name, i) => friends[i].MakeRole(server, name, out games[i])).ToArray();
			var veteran = server.state.FindRole(10001);
			foreach (int id in ids)
			{
				veteran.friends.Add(id);
				server.state.FindRole(id).friends.Add(10001);
			}
			var host = StartTests.LogInAsVeteran();
			OpenLeague(host);

			// Bear founds a team and invites the veteran: the invitation shows, the veteran agrees and sees Bear's team; leaving it takes him back to the lobby.
			new CsLeagueInvite(2, 10001).Write(games[3]);
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "LeagueInvite/Name: Bear"));
			Assert.Contains(UI + "LeagueInvite/Content: " + TextPool.Get(785), host.ScreenLines());
			host.Execute("tap " + UI + "LeagueInvite/Confirm");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "MatchCreateView/Member1/Info/Name: Veteran"));
			Assert.Contains(UI + "MatchCreateView/Captain/Info/Name: Bear", host.ScreenLines());
			Assert.Null(GameObject.Find(UI + "LeagueInvite"));
			host.Execute("tap " + UI + "MatchCreateView/Close");
			friends[3].Await<ScLeagueLeave>();
			StartTests.RunUntil(host, () => GameObject.Find("MainWindow") != null);
			OpenLeague(host);

			// The veteran founds his own: the form's name, QQ, phone and WeChat; the captain alone is too few.
			const string form = UI + "CreateMatchTeam/";
			host.Execute("tap " + Window + "HomePanel/NonTeam/Create");
			StartTests.RunUntil(host, () => GameObject.Find(form + "Confirm") != null);
			host.Execute("type " + form + "Name Eagles");
			host.Execute("type " + form + "QQ 12345");
			host.Execute("type " + form + "Phone 5550100");
			host.Execute("type " + form + "WeChat eagles_wx");
			host.Execute("tap " + form + "Confirm");
			Assert.Contains(UI + "Callboard/Label: " + TextPool.Get(30040), host.ScreenLines());

			// An empty slot lists the online friends to invite: Bear declines, the others agree and fill the slots.
			const string pick = UI + "GiftSelectPerson/List";
			for (int i = 0; i < 4; ++i)
			{
				host.Execute("tap " + form + "Member4");
				StartTests.RunUntil(host, () => Row(pick, names[i]) != null);
				host.Execute("tap " + Row(pick, names[i]));
				host.Execute("tap " + UI + "GiftSelectPerson/Invite");
				host.Execute("tap " + UI + "GiftSelectPerson/Cancel");
				var invite = friends[i].Await<ScLeagueInvite>();
				Assert.Equal(10001, invite.inviteroleinfo.id);
				new CsLeagueAcceptInvite(2, names[i] == "Bear" ? -2 : -1, 10001).Write(games[i]);
				string shown = names[i] == "Bear" ? UI + "Callboard/Label: " + TextPool.Get(774, "Bear") : form + "Member" + (i + 1) + "/Info/Name: " + names[i];
				StartTests.RunUntil(host, () => host.ScreenLines().Contains(shown));
			}
			Assert.DoesNotContain(host.ScreenLines(), x => x.StartsWith(form) && x.EndsWith(": Bear"));

			// Founded: the league window shows the team and its members.
			host.Execute("tap " + form + "Confirm");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(Window + "HomePanel/OwnTeam/Members/Member4/Name: Lynx"));
			Assert.Contains(Window + "HomePanel/OwnTeam/TeamName: " + TextPool.GetConcept(135) + ": Eagles", host.ScreenLines());
			var team = server.state.leagueTeams.Single(x => x.name == "Eagles");
			Assert.Equal(new[] { 10001, ids[0], ids[1], ids[2] }, team.members);
			Assert.Equal("eagles_wx", team.wechat);
		}
		finally
		{
			friends.ForEach(x => x.Dispose());
			server.Stop();
		}
	}
}
