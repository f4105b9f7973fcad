// Hide-and-seek as the example plays it: the owner turns his room to hide-and-seek, a hider joins
// and hides as a prop, the hero (the seeker) picks his weapons, finds him and the lobby shows the results.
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
	public void SeekerFindsHiderAndSeekersWin()
	{
		var server = StartTests.StartServer();
		var rival = new RoomBattleTests.Rival();
		try
		{
			var host = StartTests.LogInAsVeteran();

			// Battle -> Line -> Create: the owner turns his room to hide-and-seek (CsChangeRoom).
			const string ui = "/MainUI/UIAnchor/";
			host.Execute("tap " + ui + "Toolbar/Battle");
			host.Wait(1);
			host.Execute("tap " + ui + "BattleWindow/Toolbar/Line");
			StartTests.RunUntil(host, () => GameObject.Find(ui + "LobbyWindow/Create") != null);
			host.Execute("tap " + ui + "LobbyWindow/Create");
			StartTests.RunUntil(host, () => GameObject.Find(ui + "ModeCreate/PvP") != null);
			host.Execute("tap " + ui + "ModeCreate/PvP");
			StartTests.RunUntil(host, () => GameObject.Find(ui + "RoomWindow/Ready") != null && CurrentRoom.instance.roomInfo != null);
			var info = CurrentRoom.instance.roomInfo;
			info.mapid = CsGameRuleMgr.instance.GetNextMapId(info.mapid, Judger.ModeHide);
			info.gamemode = Judger.ModeHide;
			FightManager.ChangeRoom();
			StartTests.RunUntil(host, () => CurrentRoom.instance.IsHideSeek);

			// The hider (the rebels' side) joins and readies; the owner starts.
			var game = rival.Connect("127.0.0.1", server.state.gamePort);
			new CsLogin("secret", "rival", 0).Write(game);
			Assert.Equal(ERROR_CODE.ERR_RECONNEXIST, rival.Await<ScLoginRet>().retcode);
			new CsCreateRole("Rival", 1, 101, 201, 0).Write(game);
			int rivalId = rival.Await<ScUserInfo>().roleid;
			new CsJoinRoom(CurrentRoom.instance.id, string.Empty).Write(game);
			new CsRoomReady(CurrentRoom.instance.id, 1).Write(game);
			StartTests.RunUntil(host, () => CurrentRoom.instance.IsReadyExcept(UserManager.GetUserId()) && CurrentRoom.instance.GetPlayers(2).Count == 1);
			host.Execute("tap " + ui + "RoomWindow/Ready");
			var admit = rival.Await<com.syvanex.generial.ScLoginRoom>();
			var room = rival.Connect(admit.ip, admit.port);
			new com.syvanex.generial.CsLogin(admit.token, string.Empty, rivalId).Write(room);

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
			Assert.Equal(14001, client.DataPool.GetPlayerData(UserManager.GetUserId()).GetEquipID(14));
			Assert.Equal(money - 200, UserManager.GetMoney());
			for (int i = 0; i < 40 && CurrentRoom.HideFightResult == null; ++i)
			{
				if (hider.alive)
					QualifyingTests.TurnTo(host, hider.GetComponentInChildren<BoxCollider>().bounds.center);
				BattleTests.Fire(host, 1, () => CurrentRoom.HideFightResult != null);
			}
			Assert.Equal(1, CurrentRoom.HideFightResult.winside);
			Assert.Equal(1, CurrentRoom.HideFightResult.resulttable[UserManager.GetUserId()].killcount);

			// The lobby shows hide-and-seek's results: the seekers won, and the record of each.
			const string dialog = ui + "SeekRewardDialog/";
			StartTests.RunUntil(host, () => Application.loadedLevelName == "MainUI" && GameObject.Find(dialog + "Record") != null, 60);
			Assert.Contains(dialog + "Result: " + TextPool.Get(792), host.ScreenLines());
			host.Execute("tap " + dialog + "Record");
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(dialog + "Records/List/Item(Clone)/Name: Veteran"));
			Assert.Contains(host.ScreenLines(), x => x.StartsWith(dialog + "Records/List/Item(Clone)") && x.EndsWith("/Name: Rival"));
			host.Execute("tap " + dialog + "Close");
			Assert.Null(DialogMgr.currentDialog);
		}
		finally
		{
			rival.Dispose();
			server.Stop();
		}
	}
}
