// The qualifying (rank) match as the example plays it: Battle -> Qualifying, the hero's team readies, a rival's team is matched to it, the fight and the lobby's results.
using com.syvanex.fight;
using com.syvanex.login;
using com.syvanex.user;
using gnet;
using UnityEngine;
using Xunit;

public class QualifyingTests
{
	/// <summary>
	/// Swipes on the right half of the screen (the view's turning region) until the camera faces
	/// the point: each swipe's length from the turn the last one made.
	/// </summary>
	internal static void TurnTo(Example.Host host, Vector3 point)
	{
		float yawPerPixel = 0.1f, pitchPerPixel = -0.1f;
		for (int i = 0; i < 12; ++i)
		{
			var eye = Camera.main.transform;
			var to = point - eye.position;
			Vector3 before = eye.eulerAngles;
			float yaw = Mathf.DeltaAngle(before.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
			float pitch = Mathf.DeltaAngle(before.x, -Mathf.Atan2(to.y, new Vector2(to.x, to.z).magnitude) * Mathf.Rad2Deg);
			if (Mathf.Abs(yaw) < 0.4f && Mathf.Abs(pitch) < 0.4f)
				return;
			int dx = Mathf.Abs(yaw) < 0.4f ? 0 : (int)Mathf.Clamp(Mathf.Round(yaw / yawPerPixel), -200, 200);
			int dy = Mathf.Abs(pitch) < 0.4f ? 0 : (int)Mathf.Clamp(Mathf.Round(pitch / pitchPerPixel), -200, 200);
			host.Execute("touch 620 400 Began");
			host.Frames(1);
			host.Execute("touch " + (620 + dx) + " " + (400 + dy) + " Moved");
			host.Frames(1);
			host.Execute("touch " + (620 + dx) + " " + (400 + dy) + " Ended");
			host.Frames(1);
			Vector3 after = Camera.main.transform.eulerAngles;
			float turned = Mathf.DeltaAngle(before.y, after.y), tilted = Mathf.DeltaAngle(before.x, after.x);
			if (dx != 0 && Mathf.Abs(turned) > 0.01f)
				yawPerPixel = turned / dx;
			if (dy != 0 && Mathf.Abs(tilted) > 0.01f)
				pitchPerPixel = tilted / dy;
		}
	}

	/// <summary>A point over the warrior at the eye's height: the hero shoots level, as a player does.</summary>
	internal static Vector3 Level(Warrior warrior)
	{
		var point = warrior.trans.position;
		point.y = Camera.main.transform.position.y;
		return point;
	}

	[Fact]
	public void HeroIsMatchedWithRivalAndWinsQualifying()
	{
		RoomTests.Test((server, host, rival) => {
			// Battle -> Qualifying: the window shows the hero's own team, and Ready starts the matching.
			const string ui = "/MainUI/UIAnchor/";
			const string window = ui + "QualifyingWindow/";
			host.Execute("tap " + ui + "Toolbar/Battle");
			host.Wait(1);
			host.Execute("tap " + ui + "BattleWindow/Toolbar/Qualifying");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(window + "Slot1/Card/Name: Veteran") && GameObject.Find(window + "Ready") != null);
			Assert.Contains(window + "Title: Qualifying", host.ScreenLines());
			StartTests.OpenAndCloseHelp(host, window + "Rule", ui + "QualifyingHelp");
			host.Execute("tap " + window + "Ready");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(ui + "RankMatch/Waiting: Waiting: 1"));
			Assert.Contains(ui + "RankMatch/Title: Qualifying match", host.ScreenLines());

			// The rival makes his role and his own team and readies: the server matches the two teams.
			int rivalId = rival.MakeRole(server, "Rival", out var game);
			new CsRankCreate(0).Write(game);
			rival.Await<ScRankTeamInfo>();
			new CsRankReady(0, 0).Write(game);
			var admit = rival.Await<com.syvanex.generial.ScLoginRoom>();
			new com.syvanex.generial.CsLogin(admit.token, string.Empty, rivalId).Write(rival.Connect(admit.ip, admit.port));

			// The fight loads; the matched room has no aim assist: before each burst the hero turns to
			// the rival with a swipe and aims level, and shoots him down until the result.
			StartTests.RunUntil(host, () => GameObject.Find("/EquipWindow/Enter") != null, 60);
			Assert.Equal(BattleType.Rank, BattleManager.Type);
			host.Execute("tap /EquipWindow/Enter");
			for (int i = 0; i < 40 && CurrentRoom.fightResult == null; ++i)
			{
				var me = ClientManager.GetPlayer(UserManager.GetUserId());
				var foe = ClientManager.GetPlayer(rivalId);
				if (me != null && me.alive && foe != null && foe.alive)
				{
					TurnTo(host, Level(foe));
					// The level line of sight meets his body.
					var eye = Camera.main.transform;
					Assert.Contains(Physics.RaycastAll(eye.position, eye.forward, 100f), x => x.collider.transform.IsChildOf(foe.trans));
				}
				BattleTests.Fire(host, 1, () => CurrentRoom.fightResult != null);
			}
			// The lobby shows the rank fight's results.
			RoomBattleTests.AssertWonAndResultsShown(host, rivalId);
		});
	}
}
