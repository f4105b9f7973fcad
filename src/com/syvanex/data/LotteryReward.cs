/*
 * Declares the serializable LotteryReward entry, which carries both itemId and roleId with
 * separate durations plus num, exp and rPoint, and LotteryRewardMgr, which lists all entries.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class LotteryReward
	{
		public int id;
		public int itemId;
		public int roleId;
		public int num;
		public string color;
		public int itemDuration;
		public int roleDuration;
		public int exp;
		public int rPoint;
	}

	[Serializable]
	public class LotteryRewardMgr
	{
		public List<LotteryReward> LotteryReward;
	}
}
