// Tests: the lobby toolbar's way back to MainWindow.
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby toolbar's Main button brings MainWindow back from another window.
/// </summary>
public class NavigationTests
{
	const string UI = "/MainUI/UIAnchor";

	[Fact]
	public void MainBringsBackMainWindow()
	{
		var server = StartTests.StartServer();
		try
		{
			var host = StartTests.LogInAsVeteran();
			host.Execute("tap " + UI + "/MainWindow/Mailbox");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/MailBoxWindow/List/Item(Clone)") != null);
			Assert.Null(GameObject.Find(UI + "/MainWindow"));

			host.Execute("tap " + UI + "/Toolbar/Main");
			StartTests.RunUntil(host, () => GameObject.Find(UI + "/MainWindow") != null);
			Assert.Equal("MainWindow", WindowMgr.current.name);
			Assert.Null(GameObject.Find(UI + "/MailBoxWindow"));
			Assert.Contains(UI + "/MainWindow/QuickGame/Mode: " + UserManager.QuickMode.name, host.ScreenLines());
		}
		finally
		{
			server.Stop();
		}
	}
}
