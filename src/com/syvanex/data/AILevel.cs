/*
 * Serializable row for one AI level, with teammate and enemy id lists and three rewards;
 * AILevelMgr wraps all rows in one list.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class AILevel
	{
		public int id;
		public string name;
		public string info;
		public int levelHead;
		public int camp;
		public int levelId;
		public List<int> teamates;
		public List<int> enemies;
		public int rewardGold;
		public int rewardBloodGem;
		public int rewardGem;
	}

	[Serializable]
	public class AILevelMgr
	{
		public List<AILevel> AILevel;
	}
}
