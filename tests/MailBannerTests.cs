// Tests: the lobby's new-mail banner, shown when another role's present reaches the veteran's mailbox.
using System.Linq;
using com.syvanex.login;
using com.syvanex.shop;
using com.syvanex.user;
using UnityEngine;
using Xunit;

public class MailBannerTests
{
	const string UI = "/MainUI/UIAnchor";

	/// <summary>
	/// With no new mail the banner shows nothing; a present sent by another client (a plain protocol
	/// client: one example client per test process) shows it, and its tap opens the mailbox, which lists
	/// the present's mail with its expiry; the veteran opens it (the role it gives) and takes the present.
	/// </summary>
	[Fact]
	public void PresentShowsBannerAndMailIsTaken()
	{
		var server = StartTests.StartServer();
		var giver = new RoomBattleTests.Rival();
		try
		{
			server.state.mails.Clear();
			var veteran = server.state.FindRole("Veteran");
			var offer = server.state.shop.actors.Single(a => a.id == 202);
			var host = StartTests.LogInAsVeteran();
			host.Wait(1);
			Assert.DoesNotContain(UI + "/TopRecommender/Notice: " + TextPool.Get(737), host.ScreenLines());
			Assert.False(MailManager.UnReads);

			giver.MakeRole(server, "Giver", out var game);
			new CsGiveItem(1, offer.id, veteran.id).Write(game);
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/TopRecommender/Notice: " + TextPool.Get(737)));
			Assert.True(MailManager.UnReads);

			const string box = UI + "/MailBoxWindow";
			host.Execute("tap " + UI + "/TopRecommender");
			StartTests.RunUntil(host, () => GameObject.Find(box + "/List/Item(Clone)") != null);
			var screen = host.ScreenLines();
			Assert.Contains(box + "/List/Item(Clone)/Title: Present", screen);
			Assert.Contains(box + "/List/Item(Clone)/Sender: Giver", screen);
			Assert.Contains(box + "/List/Item(Clone)/Date: " + TextPool.Get(729, "29d 23h"), screen);

			// the attachment shows the role it gives
			host.Execute("tap " + box + "/List/Item(Clone)");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(UI + "/MailDetail/With/Attachments/Page/Cell1/Item: texture Hunter"));
			host.Execute("tap " + UI + "/MailDetail/Confirm");
			StartTests.RunUntil(host, () => MailManager.maillist.Count == 0 && GameObject.Find(box + "/List/Item(Clone)") == null);
			Assert.Contains(veteran.actors, a => a.id == offer.id);
			Assert.Empty(server.state.mails);
		}
		finally
		{
			giver.Dispose();
			server.Stop();
		}
	}
}
