using System.Collections.Generic;
using System.Text;
using client;
using client.data;
using com.syvanex.data;

/// <summary>
/// The setup of an offline battle, chosen in the robot room: map, mode, equipment limit, the
/// hero's side, auto-aim and the robots on each side. DataPool reads the battle's mode and map
/// from here while offline.
/// </summary>
public static class OfflineData
{
	/// <summary>Robots take role ids from here up, far from any user id.</summary>
	public const int RobotIDBase = 900000000;

	public static int MapID = -1;
	public static int GameMode = 1;
	public static int EquipLimit;
	public static int UserSide = Sides.ALLIANCE;
	public static bool IsAutoAim = true;

	static readonly Dictionary<int, RobotData> robots = new Dictionary<int, RobotData>();
	static int nextRoleid = RobotIDBase;

	public static IEnumerable<RobotData> Robots { get { return robots.Values; } }

	public static RobotData AddRobot(int prototype, int side)
	{
		RobotDesc desc = RobotConfigs.Instance.GetRobot(prototype);
		if (desc == null) return null;
		RobotData robot = new RobotData(++nextRoleid, side, desc);
		robots.Add(robot.roleid, robot);
		return robot;
	}

	public static void RemoveRobot(int roleid)
	{
		robots.Remove(roleid);
	}

	public static void ClearRobot()
	{
		robots.Clear();
	}

	public static RobotData GetRobot(int roleid)
	{
		RobotData robot;
		robots.TryGetValue(roleid, out robot);
		return robot;
	}

	public static List<int> GetRobotPolices()
	{
		return GetRobots(Sides.ALLIANCE);
	}

	public static List<int> GetRobotTerrists()
	{
		return GetRobots(Sides.REBEL);
	}

	private static List<int> GetRobots(int side)
	{
		List<int> list = new List<int>();
		foreach (RobotData robot in robots.Values)
		{
			if (robot.side == side) list.Add(robot.roleid);
		}
		return list;
	}

	/// <summary>
	/// Adds the robots' names to the text the battle font pre-renders.
	/// </summary>
	public static void CacheRobotNames(ref StringBuilder sb)
	{
		foreach (RobotData robot in robots.Values)
		{
			sb.Append(robot.name);
		}
	}

	/// <summary>
	/// The battle can start when the chosen map plays the chosen mode.
	/// </summary>
	public static bool ApplyBattle()
	{
		return CsGameRuleMgr.instance.isGameRuleSurpported(MapID, GameMode);
	}
}
