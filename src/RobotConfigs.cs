using System.Collections.Generic;
using com.syvanex.data;

/// <summary>
/// The robot battle's levels and the robots that can be picked for a side.
/// </summary>
public class RobotConfigs
{
	private static RobotConfigs instance;

	public static RobotConfigs Instance
	{
		get {
			if (instance == null) {
				instance = new RobotConfigs();
			}
			return instance;
		}
	}

	private System.Random random = new System.Random();
	public List<AILevel> aiLevels;
	public List<RobotDesc> robots;

	private RobotConfigs()
	{
		aiLevels = Config.getCfgData<AILevelMgr>().AILevel;
		robots = Config.getCfgData<RobotDescMgr>().RobotDesc;
	}

	public AILevel LastAILevel
	{
		get { return aiLevels[aiLevels.Count - 1]; }
	}

	public AILevel GetAILevel(int id)
	{
		foreach (AILevel level in aiLevels) {
			if (level.id == id) {
				return level;
			}
		}
		return null;
	}

	public RobotDesc GetRobot(int id)
	{
		foreach (RobotDesc robot in robots) {
			if (robot.id == id) {
				return robot;
			}
		}
		return null;
	}

	/// <summary>
	/// A random robot of the given level for the given camp.
	/// </summary>
	public RobotDesc RandomPrototype(int level, int camp)
	{
		var fits = new List<RobotDesc>();
		foreach (RobotDesc robot in robots) {
			if (robot.level == level && robot.camp == camp) {
				fits.Add(robot);
			}
		}
		return fits.Count == 0 ? null : fits[random.Next(fits.Count)];
	}
}
