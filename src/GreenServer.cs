using client;
using client.data;

/// <summary>
/// The tutorial battle's server: the hero on the alliance side against one robot, born on the
/// tutorial's spawn points (the map's AGreenArgs), in one long round. The tutorial's guides start
/// as the battle does; a won fight finishes the tutorial.
/// </summary>
public class GreenServer : FightServer
{
	public const int GreenRoundTime = 900;

	protected override int RoundTime { get { return GreenRoundTime; } }

	protected override int Rounds { get { return 1; } }

	protected override void Join()
	{
		ClearRecords();
		OfflineData.ClearRobot();
		OfflineData.UserSide = Sides.ALLIANCE;
		AddRecord(DataPool.HeroID, UserManager.UserName, Sides.ALLIANCE, null);
		RobotData robot = OfflineData.AddRobot(OfflineAssist.RandomPrototype(Converter.Side2Camp(Sides.REBEL)), Sides.REBEL);
		if (robot != null)
		{
			AddRecord(robot.roleid, robot.name, robot.side, robot);
		}
		AGreenGuider.TaskComplete();
	}

	protected override int BornPoint(PlayerRecord record)
	{
		return record.isRobot ? 1 : 0;
	}

	protected override void Finish(int winside)
	{
		if (winside == OfflineData.UserSide)
		{
			UserManager.isGreenFightFinished = true;
		}
		EventManager.Dispatch(BattleEvent.Battle_Close, null);
	}
}
