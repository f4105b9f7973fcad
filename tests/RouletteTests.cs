// Tests: the roulette's spins by taps as the seed's veteran (paid in gems, shown on the plate, refused when the gems fall short).
using UnityEngine;
using Xunit;

public class RouletteTests
{
	const string UI = "/MainUI/UIAnchor";
	const string Win = UI + "/RouletteWindow";

	/// <summary>
	/// With 150 gems and no lucky tickets: one spin and then ten are paid for (10 and 100 gems, less a lucky
	/// ticket won) and their prizes shown; ten more are refused for want of gems, and nothing is sent.
	/// </summary>
	[Fact]
	public void SpinsForGemsAndRefusesWhenTooFew()
	{
		var server = StartTests.StartServer();
		try
		{
			var role = server.state.FindRole("Veteran");
			role.gold = 150;
			role.luckyTickets = 0;
			var host = StartTests.LogInAsVeteran();
			int price = GameData.instance.getPrice(9).gem;
			host.Execute("tap " + UI + "/MainWindow/Activity");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(Win + "/ErnieTen/Price: " + price * 10));
			Assert.Contains(Win + "/Ernie/Currency: sprite Icon_Bluegem", host.ScreenLines());

			// a spin paid for: the gems are charged at once, and the server's prizes shown on the plate
			System.Func<bool> spun = () => !ActivityManager.Rolling && UICamera.enableEvents && UserManager.GetGem() == role.gold;
			host.Execute("tap " + Win + "/Ernie");
			StartTests.RunUntil(host, () => role.gold < 150 && spun());
			Assert.Contains(Win + "/Credits: 1", host.ScreenLines());
			int gems = role.gold;
			host.Execute("tap " + Win + "/ErnieTen");
			StartTests.RunUntil(host, () => role.gold < gems && spun());
			var screen = host.ScreenLines();
			Assert.Contains(screen, line => line.StartsWith(UI + "/Callboard/Label: Won "));
			Assert.Contains(UI + "/UserBar/Gem: " + role.gold, screen);
			Assert.Contains(Win + "/Credits: 11", screen);

			// too few gems for ten: the code refuses, nothing is sent (the notice shows after the prizes' notices)
			gems = role.gold;
			Assert.True(gems < price * 10);
			host.Execute("tap " + Win + "/ErnieTen");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/Callboard/Label: " + TextPool.Get(30)), 60);
			Assert.Equal(gems, role.gold);
			Assert.Equal(gems, UserManager.GetGem());
			Assert.Contains(Win + "/Credits: 11", host.ScreenLines());
		}
		finally
		{
			server.Stop();
		}
	}
}
