// Tests: the league by taps (the lobby's League button): its home, chart and hall of fame, a team's sign-up, founding a team, a league fight's winners.
using System;
using System.Collections.Generic;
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

	/// <summary>A plain protocol client that makes a role of that name and returns its id.</summary>
	internal static int MakeRole(RoomBattleTests.Rival client, GameServer.Server server, string name)
	{
		var game = client.Connect("127.0.0.1", server.state.gamePort);
		new CsLogin("secret", name.ToLower(), 0).Write(game);
		Assert.Equal(ERROR_CODE.ERR_RECONNEXIST, client.Await<ScLoginRet>().retcode);
		new CsCreateRole(name, 1, 101, 201, 0).Write(game);
		return client.Await<ScUserInfo>().roleid;
	}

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
}
