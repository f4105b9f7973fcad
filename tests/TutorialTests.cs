// Tests: the tutorial fight by taps, from the battle menu's tutorial button to its end, as a new role.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A new role's tutorial fight as the example plays it: the lobby's guide board, the battle menu's
/// tutorial button, the guides over the fight against one robot, the robot shot down, and back in
/// the lobby the tutorial counts as finished, on the client and on the server.
/// </summary>
public class TutorialTests
{
	[Fact]
	public void NewRoleFinishesTutorialFight()
	{
		var server = StartTests.StartServer();
		try
		{
			var host = StartTests.LogInAsNewRole("trainee", "Trainee");
			const string ui = "/MainUI/UIAnchor";
			Assert.False(UserManager.isGreenFightFinished);
			host.Execute("tap " + ui + "/GuideBoardReward/Close");

			host.Execute("tap " + ui + "/Toolbar/Battle");
			host.Wait(1);
			Assert.Contains(ui + "/BattleWindow/GreenWizzard/Label: Tutorial", host.ScreenLines());
			host.Execute("tap " + ui + "/BattleWindow/GreenWizzard");

			// The guides show over the equipment window: a text, then a picture, each tapped away.
			const string parts = "/GameUI(Clone)/GreenPanel/GreenParts(Clone)";
			StartTests.RunUntil(host, () => GameObject.Find("/EquipWindow/Enter") != null && GameObject.Find(parts + "/Center/Next") != null);
			Assert.Contains(parts + "/Center/label: " + GuideConfigs.Instance.GetGuide(1).content, host.ScreenLines());
			host.Execute("tap " + parts + "/Center/Next");
			Assert.NotNull(GameObject.Find(parts + "/Handheld"));
			host.Execute("tap " + parts + "/BG");
			Assert.True(AGreenGuider.IsUndone);
			Assert.Equal(2, AGreenGuider.CurrentID);
			host.Execute("tap /EquipWindow/Enter");

			// The robot shot down: the HUD shows the kill.
			BattleTests.Fire(host, 20, () => client.DataPool.HeroData != null && client.DataPool.HeroData.killnum > 0);
			Assert.Contains("/GameUI(Clone)/BattlePanel/Kills: 1", host.ScreenLines());
			BattleTests.Fire(host, 20, () => Application.loadedLevelName == "MainUI");
			StartTests.RunUntil(host, () => GameObject.Find("MainWindow") != null);

			Assert.True(UserManager.isGreenFightFinished);
			host.Execute("tap " + ui + "/Toolbar/Battle");
			host.Wait(1);
			var screen = host.ScreenLines();
			Assert.Contains(screen, line => line.StartsWith(ui + "/BattleWindow/Score: "));
			Assert.DoesNotContain(screen, line => line.StartsWith(ui + "/BattleWindow/GreenWizzard"));
			lock (server.state)
				Assert.Equal(UserManager.GreenModePassedFlag, server.state.FindRole("Trainee").freshman & UserManager.GreenModePassedFlag);
		}
		finally
		{
			server.Stop();
		}
	}
}
