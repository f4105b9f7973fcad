using UnityEngine;
using Xunit;

/// <summary>
/// The firing range as the example plays it: from the lobby's offline menu into the range, the hero
/// shoots the targets standing ahead until his ammo runs out, and the lobby shows the range's score.
/// </summary>
public class RangeTests
{
	[Fact]
	public void HeroBreaksTargetsAndLobbyShowsRangeScore()
	{
		var server = StartTests.StartServer();
		try
		{
			var host = StartTests.LogInAsVeteran();

			BattleTests.OpenOfflineMenu(host);
			host.Execute("tap /MainUI/UIAnchor/OfflineWindow/Range");
			StartTests.RunUntil(host, () => GameObject.Find("Target(Clone)") != null);

			// A target broken: the HUD shows the range's score.
			BattleTests.Fire(host, 20, () => FireRange.score > 0);
			Assert.Contains("/GameUI(Clone)/BattlePanel/Score: " + FireRange.score, host.ScreenLines());
			// Until the ammo is out and the range is over.
			BattleTests.Fire(host, 20, () => Application.loadedLevelName == "MainUI");
			const string dialog = "/MainUI/UIAnchor/ScoreDialog";
			StartTests.RunUntil(host, () => GameObject.Find(dialog) != null);

			Assert.True(FireRange.Score > 0);
			Assert.Contains(dialog + "/Title: " + TextPool.Get(294, FireRange.Score), host.ScreenLines());
			host.Wait(2);
			host.Execute("tap " + dialog + "/Bg1");
			Assert.Null(GameObject.Find(dialog));
			Assert.NotNull(GameObject.Find("/MainUI/UIAnchor/MainWindow"));
		}
		finally
		{
			server.Stop();
		}
	}
}
