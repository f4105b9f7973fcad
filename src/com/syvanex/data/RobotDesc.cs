/*
 * Serializable RobotDesc entry giving name, rank, head, camp, level and integer actorid and
 * weaponid; RobotDescMgr lists them.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class RobotDesc
	{
		public int id;
		public string name;
		public int rank;
		public int head;
		public int camp;
		public int level;
		public int actorid;
		public int weaponid;
	}

	[Serializable]
	public class RobotDescMgr
	{
		public List<RobotDesc> RobotDesc;
	}
}
