using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Robot mode as the example plays it: from the lobby's offline menu into the first robot level,
/// the hero shoots the robot down each round, and the lobby shows the battle's results.
/// </summary>
public class BattleTests
{
	/// <summary>The battle menu's offline entry, from the lobby.</summary>
	internal static void OpenOfflineMenu(Example.Host host)
	{
		host.Execute("tap /MainUI/UIAnchor/Toolbar/Battle");
		host.Wait(1);
		host.Execute("tap /MainUI/UIAnchor/BattleWindow/Toolbar/Offline");
		host.Wait(1);
	}

	/// <summary>
	/// The fire button's touch, held three seconds at a time (less once done), at most bursts times
	/// until done.
	/// </summary>
	internal static void Fire(Example.Host host, int bursts, System.Func<bool> done)
	{
		var fire = LLayout.TriggerRect.center;
		for (int i = 0; i < bursts && !done(); ++i)
		{
			host.Execute("touch " + fire.x + " " + fire.y + " Began");
			for (int f = 0; f < 90 && !done(); ++f)
				host.Frames(1);
			host.Execute("touch " + fire.x + " " + fire.y + " Ended");
		}
	}

	[Fact]
	public void HeroShootsRobotDownAndWinsRobotBattle()
	{
		var server = StartTests.StartServer();
		try
		{
			var host = StartTests.LogInAsVeteran();

			OpenOfflineMenu(host);
			host.Execute("tap /MainUI/UIAnchor/OfflineWindow/Robot");
			StartTests.RunUntil(host, () => GameObject.Find("/MainUI/UIAnchor/BotLevelWindow/List/Item(Clone)") != null);
			host.Execute("tap /MainUI/UIAnchor/BotLevelWindow/List/Item(Clone)");
			StartTests.RunUntil(host, () => GameObject.Find("/MainUI/UIAnchor/BotRoomWindow/Start") != null);
			host.Execute("tap /MainUI/UIAnchor/BotRoomWindow/Start");
			StartTests.RunUntil(host, () => GameObject.Find("/EquipWindow/Enter") != null);
			host.Execute("tap /EquipWindow/Enter");

			Fire(host, 40, () => Application.loadedLevelName == "MainUI");
			StartTests.RunUntil(host, () => GameObject.Find("/MainUI/UIAnchor/RewardRobot") != null);

			var hero = RobotLevelData.Results.Single(r => r.name == "Veteran");
			var robot = RobotLevelData.Results.Single(r => r.name == "Robot");
			Assert.True(RobotLevelData.IsMyWin);
			Assert.Equal(2, hero.kills);
			Assert.Equal(2, robot.deads);
			Assert.Contains("/MainUI/UIAnchor/RewardRobot/Result: sprite Icon_Victory", host.ScreenLines());
		}
		finally
		{
			server.Stop();
		}
	}
}
