// Hide-and-seek as the example plays it: the owner turns his room to hide-and-seek, a hider joins
// and hides as a prop, the hero (the seeker) picks his weapons and finds him; in the second round
// the hero hides as the prop he chose and is found; the lobby shows the results.
using System.Linq;
using com.syvanex.gclient;
using com.syvanex.login;
using com.syvanex.room;
using com.syvanex.user;
using gnet;
using UnityEngine;
using Xunit;

public class HideTests
{
	[Fact]
	public void HeroSeeksThenHidesAndResultsShow()
	{
		RoomTests.Test((server, host, rival) => {
			// Battle -> Line -> Create; the room's Mode: the hide-and-seek family (the fifth) and its mode.
			RoomTests.CreateRoom(host);
			ModeTests.ChooseMode(host, 5, 8);
			Assert.True(CurrentRoom.instance.IsHideSeek);

			// The hider (the rebels' side) joins and readies; the owner starts.
			int rivalId = rival.MakeRole(server, "Rival", out var game);
			var room = RoomBattleTests.JoinAndStart(host, rival, rivalId, game);

			// The hider is offered three props and hides as the second.
			var offer = rival.Await<ScRoundWinProp>().props;
			new CsHideChoose(-1, 1).Write(room);

			// The seeker picks the second weapon group and enters when the round starts.
			StartTests.RunUntil(host, () => GameObject.Find("/SeekEquipWindow/Enter") != null, 60);
			StartTests.RunUntil(host, () => host.ScreenLines().Contains("/SeekEquipWindow/Equips/Page0/Item1/Name: Grenadier"));
			int money = UserManager.GetMoney();
			host.Execute("tap /SeekEquipWindow/Equips/Page0/Item1");
			host.Execute("tap /SeekEquipWindow/Enter");

			// The hider is born as his prop; the seeker turns to it and shoots until it is found.
			StartTests.RunUntil(host, () => ClientManager.GetPlayer(rivalId) != null, 30);
			var hider = ClientManager.GetPlayer(rivalId);
			Assert.Equal(offer[1], client.DataPool.GetPlayerData(rivalId).propid);
			Assert.Equal(14001, client.DataPool.GetPlayerData(UserManager.GetUserId()).GetEquipID(41));
			Assert.Equal(money - 200, UserManager.GetMoney());
			for (int i = 0; i < 40 && client.DataPool.GetPlayerData(rivalId).Alive; ++i)
			{
				QualifyingTests.TurnTo(host, hider.GetComponentInChildren<BoxCollider>().bounds.center);
				BattleTests.Fire(host, 1, () => !client.DataPool.GetPlayerData(rivalId).Alive);
			}
			Assert.False(client.DataPool.GetPlayerData(rivalId).Alive);

			// The second round: the sides swap. The hero's prop machine turns the props offered to
			// him; he stops it and hides as the first.
			int heroId = UserManager.GetUserId();
			StartTests.RunUntil(host, () => GameObject.Find("/SeekTigerMachine/Stop") != null, 30);
			host.Execute("tap /SeekTigerMachine/Stop");
			host.Wait(2);
			string chosen = host.ScreenLines().First(x => x.StartsWith("/SeekTigerMachine/Free/Name: ")).Substring("/SeekTigerMachine/Free/Name: ".Length);
			host.Execute("tap /SeekTigerMachine/Free/Select");
			ScBorn born;
			do
				born = rival.Await<ScBorn>();
			while (born.born.roleid != heroId || born.born.propid <= 0);
			Assert.Equal(chosen, GameData.instance.GetSeekProp(born.born.propid).name);
			Assert.Equal(0, born.born.actorid);

			// Hidden, he earns points (the HUD's stars) and taunts the seeker.
			StartTests.RunUntil(host, () => HideSeek.Point > 0, 15);
			Assert.Contains(host.ScreenLines(), x => x.EndsWith("SeekStar/Star1: sprite Star"));
			string hiderPanel = host.ScreenLines().Select(x => x.Split(':')[0]).First(x => x.EndsWith("/Hider/HP")).Replace("/HP", "/");
			host.Execute("tap " + hiderPanel + "Laugh");
			Assert.Equal(heroId, rival.Await<ScTaunt>().roleid);

			// The seeker (the rival) finds him: his shots hit the prop until the fight's result.
			for (int i = 0; i < 40 && CurrentRoom.HideFightResult == null; ++i)
			{
				new CsShoot(rivalId, new ShootHit { targets = new System.Collections.Generic.List<TargetHit> { new TargetHit(heroId, 10f, 2, new Vec3(), new Vec3()) } }, 0).Write(room);
				host.Wait(0.5f);
			}
			Assert.Equal(1, CurrentRoom.HideFightResult.winside);
			Assert.Equal(1, CurrentRoom.HideFightResult.resulttable[heroId].killcount);
			Assert.Equal(1, CurrentRoom.HideFightResult.resulttable[heroId].diecount);

			// The lobby shows hide-and-seek's results: the seekers won, and the record of each.
			const string dialog = "/MainUI/UIAnchor/SeekRewardDialog/";
			StartTests.RunUntil(host, () => Application.loadedLevelName == "MainUI" && GameObject.Find(dialog + "Record") != null, 60);
			Assert.Contains(dialog + "Result: " + TextPool.Get(792), host.ScreenLines());
			host.Execute("tap " + dialog + "Record");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(dialog + "Records/List/Item(Clone)/Name: Veteran"));
			Assert.Contains(host.ScreenLines(), x => x.StartsWith(dialog + "Records/List/Item(Clone)") && x.EndsWith("/Name: Rival"));
			host.Execute("tap " + dialog + "Detail");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(dialog + "Details/List/Item(Clone)/Name: " + chosen));
			host.Execute("tap " + dialog + "Close");
			Assert.Null(DialogMgr.currentDialog);
		});
	}
}
