using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// A new user's start, as the example runs it, against the server stand-in in this process: the
/// server list, the login, role creation (an empty name first) and the lobby.
/// </summary>
public class StartTests
{
	internal static int FreePort(int from)
	{
		for (int port = from; ; ++port)
		{
			try
			{
				var l = new TcpListener(IPAddress.Loopback, port);
				l.Start();
				l.Stop();
				return port;
			}
			catch (SocketException) { }
		}
	}

	internal static void RunUntil(Example.Host host, Func<bool> done, float seconds = 30)
	{
		for (float t = 0; !done(); t += Example.Host.FrameTime)
		{
			Assert.True(t < seconds, "timed out in scene " + Application.loadedLevelName);
			host.Frames(1);
		}
	}

	/// <summary>The button's tap opens the help dialog at that path, and its Close closes it.</summary>
	internal static void OpenAndCloseHelp(Example.Host host, string button, string help)
	{
		host.Execute("tap " + button);
		Assert.NotNull(GameObject.Find(help + "/Close"));
		host.Execute("tap " + help + "/Close");
	}

	/// <summary>
	/// The server stand-in on free ports, the settings pointing the client at it, and a fresh device.
	/// </summary>
	internal static GameServer.Server StartServer()
	{
		// the last test's client leaves its server: no retry of its connection reaches into this test,
		// and none of the notices, dialogs and modals it left open or queued stands in its way; the frame
		// loop's queue of received messages starts empty and running, as in a new process
		GsServer.Instance.Close();
		ThreadSyncher.Pause = false;
		ThreadSyncher.Clear();
		Callboard.Clear();
		DialogMgr.Release();
		ModalMgr.Release();
		string data = Path.Combine(Path.GetTempPath(), "program-start-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PROGRAM_DATA", data);
		int basePort = 20000 + new System.Random().Next(10000);
		int http = FreePort(basePort), game = FreePort(http + 1), room = FreePort(game + 1);
		var server = GameServer.Server.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.json"), http, game, room);
		Environment.SetEnvironmentVariable("RESOURCE_SITE", "http://127.0.0.1:" + http + "/ios7");
		Environment.SetEnvironmentVariable("REPORT_SITE", "http://127.0.0.1:" + http);
		Environment.SetEnvironmentVariable("IPINFO_SITE", "http://127.0.0.1:" + http);
		return server;
	}

	/// <summary>
	/// The start and the login as the seed's veteran, to the lobby, where the notice shown after the
	/// login is closed.
	/// </summary>
	internal static Example.Host LogInAsVeteran()
	{
		var host = LogIn("veteran");
		RunUntil(host, () => GameObject.Find("MainWindow") != null && GameObject.Find("/MainUI/UIAnchor/Annoncement") != null);
		host.Execute("tap /MainUI/UIAnchor/Annoncement/Close");
		return host;
	}

	/// <summary>The start, the default server entered, and the login of an account, up to the tap on Login.</summary>
	internal static Example.Host LogIn(string account)
	{
		var host = new Example.Host(new StringWriter());
		host.Start("Start");
		const string initUI = "/Initialize/UIAnchor/InitUI(Clone)";
		RunUntil(host, () => GameObject.Find(initUI + "/Enter") != null);
		host.Execute("tap " + initUI + "/Enter");
		RunUntil(host, () => GameObject.Find("/Login/Login") != null);
		host.Execute("type /Login/Account " + account);
		host.Execute("type /Login/Password secret");
		host.Execute("tap /Login/Login");
		return host;
	}

	/// <summary>A new account's login and its new role, to the lobby, where the tutorial's guide board shows.</summary>
	internal static Example.Host LogInAsNewRole(string account, string name)
	{
		var host = LogIn(account);
		RunUntil(host, () => GameObject.Find("/CreateCharacter/Creater/Confirm") != null);
		host.Execute("type /CreateCharacter/Creater/Name " + name);
		host.Execute("tap /CreateCharacter/Creater/Confirm");
		RunUntil(host, () => GameObject.Find("/MainUI/UIAnchor/GuideBoardReward/Close") != null);
		return host;
	}

	[Fact]
	public void NewUserCreatesRoleAndReachesLobby()
	{
		var server = StartServer();
		try
		{
			var output = new StringWriter();
			var host = new Example.Host(output);
			host.Start("Start");
			const string initUI = "/Initialize/UIAnchor/InitUI(Clone)";
			RunUntil(host, () => GameObject.Find(initUI + "/Servers/Local") != null);
			host.Execute("tap " + initUI + "/Servers/Local");
			host.Execute("tap " + initUI + "/Enter");
			RunUntil(host, () => GameObject.Find("/Login/Login") != null);
			host.Execute("type /Login/Account newcomer");
			host.Execute("type /Login/Password secret");
			host.Execute("tap /Login/Login");
			RunUntil(host, () => GameObject.Find("/CreateCharacter/Creater/Confirm") != null);

			host.Execute("type /CreateCharacter/Creater/Name");
			host.Execute("tap /CreateCharacter/Creater/Confirm");
			Assert.Contains("/CreateCharacter/Callboard/Label: " + TextPool.Get(395), host.ScreenLines());
			host.Wait(1);
			Assert.Equal("CreateCharacter", Application.loadedLevelName);

			host.Execute("type /CreateCharacter/Creater/Name Rookie");
			host.Execute("tap /CreateCharacter/Creater/Confirm");
			RunUntil(host, () => GameObject.Find("MainWindow") != null && UserManager.GetMoney() > 0);
			host.Wait(1);
			var screen = host.ScreenLines();
			Assert.Contains("/MainUI/UIAnchor/UserBar/Name: Rookie", screen);
			Assert.Contains("/MainUI/UIAnchor/UserBar/Money: " + server.state.startMoney, screen);
			// The new role's tutorial is not done: its guide board shows over the lobby, and the player closes it.
			Assert.Contains(screen, line => line.StartsWith("/MainUI/UIAnchor/GuideBoardReward/"));
			host.Execute("tap /MainUI/UIAnchor/GuideBoardReward/Close");
			Assert.Null(GameObject.Find("/MainUI/UIAnchor/GuideBoardReward"));
		}
		finally
		{
			server.Stop();
		}
	}
}
