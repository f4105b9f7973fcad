// A PvE stage as the example plays it: Battle -> Line -> Create -> PvE, a second hero joins, the
// stage's waves of monsters are shot down, and the lobby's PvE reward with its cards.
using System.Linq;
using com.syvanex.login;
using com.syvanex.room;
using com.syvanex.user;
using gnet;
using UnityEngine;
using Xunit;

public class PvETests
{
	/// <summary>The middle of the monster's hit boxes (layer 16), else its chest.</summary>
	static Vector3 Body(Warrior warrior)
	{
		foreach (var box in warrior.GetComponentsInChildren<Collider>())
			if (box.gameObject.layer == 16)
				return box.bounds.center;
		return warrior.trans.position + Vector3.up;
	}

	[Fact]
	public void HeroesClearStageAndTakeRewardCards()
	{
		RoomTests.Test((server, host, rival) => {
			// Battle -> Line -> Create -> PvE: the room turns to the PvE stage.
			const string ui = "/MainUI/UIAnchor/";
			RoomTests.OpenLine(host, 1);
			host.Execute("tap " + ui + "LobbyWindow/Create");
			StartTests.RunUntil(host, () => GameObject.Find(ui + "ModeCreate/PvE") != null);
			host.Execute("tap " + ui + "ModeCreate/PvE");
			StartTests.RunUntil(host, () => GameObject.Find(ui + "RoomWindow/Ready") != null && CurrentRoom.instance.IsPvE);

			// The second hero joins and readies; the owner starts.
			int rivalId = rival.MakeRole(server, "Rival", out var game);
			RoomBattleTests.JoinAndStart(host, rival, rivalId, game);
			StartTests.RunUntil(host, () => GameObject.Find("/EquipWindow/Enter") != null, 60);
			host.Execute("tap /EquipWindow/Enter");

			// The first wave is born; the monster chasing the hero reaches him and hits him.
			StartTests.RunUntil(host, () => ClientManager.AliveMonsters.Count > 0, 30);
			StartTests.RunUntil(host, () => client.DataPool.GetPlayerData(UserManager.GetUserId()).hp < 100f, 20);

			// The waves: the hero turns to a living monster before each burst, until the stage's result;
			// a monster shot down leaves its body (model/death/MutantDeath).
			bool body = false;
			for (int i = 0; i < 80 && CurrentRoom.PVEFightResult == null; ++i)
			{
				body |= Object.FindObjectsOfType<LieDown>().Any(x => x.gameObject.activeInHierarchy && x.name.StartsWith("MutantDeath"));
				var me = ClientManager.GetPlayer(UserManager.GetUserId());
				var monster = ClientManager.AliveMonsters.Select(ClientManager.GetPlayer).FirstOrDefault(x => x != null);
				if (me != null && me.alive && monster != null)
					QualifyingTests.TurnTo(host, Body(monster));
				BattleTests.Fire(host, 1, () => CurrentRoom.PVEFightResult != null);
			}
			Assert.NotNull(CurrentRoom.PVEFightResult);
			Assert.True(body);
			Assert.Equal(1, CurrentRoom.PVEFightResult.win);
			Assert.Equal(2, CurrentRoom.PVEFightResult.round);

			// The lobby shows the stage's reward: the waves and score, the heroes' ranks; the won stage
			// turns two cards, the first free, the second for the price's gems; then none is left.
			const string dialog = ui + "PVERewardDialog/";
			StartTests.RunUntil(host, () => Application.loadedLevelName == "MainUI" && host.ScreenLines().Contains(dialog + "Card2/Back: texture Silver_Back"), 60);
			var lines = host.ScreenLines();
			Assert.Contains(dialog + "Waves: Waves: 2", lines);
			Assert.Contains(dialog + "Ranks/Rank1/Name: Veteran", lines);
			Assert.Contains(dialog + "Ranks/Rank2/Name: Rival", lines);
			// The hero's own score: its terms and grade (the PvEResult modal).
			host.Execute("tap " + dialog + "MyScore");
			lines = host.ScreenLines();
			Assert.Contains(ui + "PvEResult/Terms/Term1: " + TextPool.Get(681, CurrentRoom.PVESelfFightDetail.kill), lines);
			Assert.Contains(ui + "PvEResult/Total: " + CurrentRoom.PVESelfFightDetail.sumscore, lines);
			host.Execute("tap " + ui + "PvEResult/Close");
						int gems = UserManager.GetGem();
			host.Execute("tap " + dialog + "Card1");
			StartTests.RunUntil(host, () => FightManager.PveLotteryRewardTimes == 1);
			host.Wait(3);
			Assert.Equal(gems, UserManager.GetGem());
			host.Execute("tap " + dialog + "Card2");
			StartTests.RunUntil(host, () => FightManager.PveLotteryRewardTimes == 0);
			host.Wait(3);
			Assert.Equal(gems - GameData.instance.PVEPriceLottery.gem, UserManager.GetGem());
			Assert.Contains(host.ScreenLines(), x => x.StartsWith(dialog + "Card2/Reward/") && !x.Contains("/Icon: ") && !x.EndsWith(": "));
			host.Execute("tap " + dialog + "Card1");
			Assert.Contains(ui + "Callboard/Label: " + TextPool.Get(702), host.ScreenLines());
			host.Execute("tap " + dialog + "Close");
			// the fight wore the veteran's equipment: its repair list follows (RewardDialog.TryRepair)
			Assert.IsType<RepairListDialog>(DialogMgr.currentDialog);
			host.Execute("tap " + ui + "RepairListDialog/Cancel");
			Assert.Null(DialogMgr.currentDialog);
		});
	}
}
