/*
 * Serializable TargetReward entry placing EXP, gold and bloodGem rewards next to a score, with its
 * list wrapper TargetRewardMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class TargetReward
	{
		public int id;
		public int score;
		public int rewardEXP;
		public int rewardGold;
		public int rewardBloodGem;
	}

	[Serializable]
	public class TargetRewardMgr
	{
		public List<TargetReward> TargetReward;
	}
}
