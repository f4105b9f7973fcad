/*
 * Serializable LoginReward entry holding rewardItem plus gold, blueGem and bloodGem amounts,
 * collected by the list in LoginRewardMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class LoginReward
	{
		public int rewardItem;
		public int gold;
		public int blueGem;
		public int bloodGem;
	}

	[Serializable]
	public class LoginRewardMgr
	{
		public List<LoginReward> LoginReward;
	}
}
