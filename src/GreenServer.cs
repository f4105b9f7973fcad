using client;
using client.data;

/// <summary>
/// The tutorial battle's server: the hero on the alliance side against one robot, with the
/// tutorial's long round.
/// </summary>
public class GreenServer : FightServer
{
	public const int GreenRoundTime = 900;

	protected override int RoundTime { get { return GreenRoundTime; } }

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
	}
}
