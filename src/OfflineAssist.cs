using System.Collections.Generic;
using client;
using client.data;
using com.syvanex.data;
using com.syvanex.equip;

/// <summary>
/// Builds what the offline servers need: random robot prototypes and the born data of the hero
/// (its chosen actor and equipment set) and of the robots (their prototype's actor and gun).
/// </summary>
public static class OfflineAssist
{
	public const float HP = 100f;

	private static readonly System.Random random = new System.Random();

	/// <summary>
	/// A random robot prototype of the camp; a preset level's robots keep to its level. -1 when
	/// none fits.
	/// </summary>
	public static int RandomPrototype(int camp)
	{
		List<RobotDesc> fits = new List<RobotDesc>();
		foreach (RobotDesc robot in RobotConfigs.Instance.robots)
		{
			if (robot.camp == camp && (RobotLevelData.IsCustomID || robot.level <= RobotLevelData.LevelID))
			{
				fits.Add(robot);
			}
		}
		return fits.Count == 0 ? -1 : fits[random.Next(fits.Count)].id;
	}

	public static BornData GenerateHero()
	{
		int side = OfflineData.UserSide;
		BornData born = new BornData();
		born.roleid = DataPool.HeroID;
		born.name = UserManager.UserName;
		born.side = side;
		born.actorid = OperationAgent.ActorID != -1 ? OperationAgent.ActorID : EquipManager.GetActorid(side);
		born.hp = born.hpmax = HP;
		Equip equip = EquipManager.GetEquip(OperationAgent.EquipTab) ?? EquipManager.GetEquip(0);
		if (equip != null)
		{
			foreach (KeyValuePair<int, int> pair in equip.equipmap)
			{
				born.equips[pair.Key] = pair.Value;
			}
		}
		born.weaponpos = -1;
		return born;
	}

	public static BornData BornRobot(RobotData robot)
	{
		RobotDesc desc = robot.robotDesc;
		BornData born = new BornData();
		born.roleid = robot.roleid;
		born.name = desc.name;
		born.side = robot.side;
		born.actorid = desc.actorid;
		born.hp = born.hpmax = HP;
		Item item = GameData.instance.getItem(desc.weaponid);
		born.weaponpos = item != null ? item.equipPos : 11;
		born.equips[born.weaponpos] = desc.weaponid;
		return born;
	}

	/// <summary>
	/// The firing range's hero: the hero's own equipment, on the alliance side.
	/// </summary>
	public static BornData GenerateRangeHero()
	{
		BornData born = GenerateHero();
		born.side = Sides.ALLIANCE;
		return born;
	}
}
