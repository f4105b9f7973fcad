/*
 * Serializable RechargeHonor entry pairing a gem amount with honor and giftHonor amounts, with its
 * list wrapper RechargeHonorMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class RechargeHonor
	{
		public int id;
		public int gem;
		public int honor;
		public int giftHonor;
		public int hot;
	}

	[Serializable]
	public class RechargeHonorMgr
	{
		public List<RechargeHonor> RechargeHonor;
	}
}
