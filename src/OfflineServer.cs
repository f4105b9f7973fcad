using client;

/// <summary>
/// The robot battle's server: the hero against (and with) the robots set up in the robot room.
/// </summary>
public class OfflineServer : FightServer
{
	protected override void Join()
	{
		ClearRecords();
		AddRecord(DataPool.HeroID, UserManager.UserName, OfflineData.UserSide, null);
		foreach (RobotData robot in OfflineData.Robots)
		{
			AddRecord(robot.roleid, robot.name, robot.side, robot);
		}
	}
}
