// Tests: the phone leaving and coming back to the app (SdkHandler.OnApplicationPause through the host's pause and resume).
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// As the seed's veteran in the lobby: leaving the app schedules the local notifications (each
/// LocLocalNotifi row), coming back cancels them; after a short absence the session goes on (the lobby's
/// requests are answered), also when the connection was lost meanwhile (the client rejoins), after a long
/// one the app goes back to the login.
/// </summary>
public class ResumeTests
{
	const string UI = "/MainUI/UIAnchor";

	[Fact]
	public void ShortAbsenceKeepsSessionLongOneGoesToLogin()
	{
		var server = StartTests.StartServer();
		try
		{
			var host = StartTests.LogInAsVeteran();
			host.Execute("pause");
			var alarms = host.alarms.ToList();
			Assert.Equal(GameData.instance.notifications.Count * 2 - 1, alarms.Count);
			foreach (var row in GameData.instance.notifications)
				Assert.Contains(alarms, a => a.EndsWith(" s: " + row.content));
			// the first in half an hour (whole seconds, truncated)
			Assert.Contains(alarms[0].Split(' ')[1], new[] { "1799", "1800" });

			host.Execute("wait 5");
			host.Execute("resume");
			Assert.Empty(host.alarms);
			host.Execute("tap " + UI + "/MainWindow/Ranking");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/RankingWindow/KillPanel/List/Item(Clone)/Name: Buddy"));
			Assert.True(GsServer.Instance.IsConnected);

			host.Execute("pause");
			host.Execute("wait 200");
			host.Execute("resume");
			StartTests.RunUntil(host, () => GameObject.Find("/Login/Login") != null);
			Assert.False(GsServer.Instance.IsConnected);
			Assert.Null(GameObject.Find("/MainUI"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void RejoinsWhenConnectionWasLostWhileAway()
	{
		var server = StartTests.StartServer();
		try
		{
			var host = StartTests.LogInAsVeteran();
			var lobby = GameObject.Find("/MainUI");
			host.Execute("pause");
			// the game server restarts while the phone is away: the connection is lost
			int http = new System.Uri(server.state.site).Port, game = server.state.gamePort, room = server.state.roomPort;
			server.Stop();
			server = GameServer.Server.Start(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "GameServer.json"), http, game, room);
			host.Execute("wait 5");
			host.Execute("resume");

			// the client rejoins (CsReconnectLogin) and stays in the lobby
			host.Execute("tap " + UI + "/MainWindow/Ranking");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/RankingWindow/KillPanel/List/Item(Clone)/Name: Buddy"));
			Assert.True(GsServer.Instance.IsConnected);
			Assert.Same(lobby, GameObject.Find("/MainUI"));
		}
		finally
		{
			server.Stop();
		}
	}
}
