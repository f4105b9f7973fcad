/*
 * Serializable RechargeGem entry pairing an rmb amount with gem and giftGem counts and hot and
 * isDouble integers; RechargeGemMgr lists them.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class RechargeGem
	{
		public int id;
		public int rmb;
		public int gem;
		public int giftGem;
		public int hot;
		public int isDouble;
	}

	[Serializable]
	public class RechargeGemMgr
	{
		public List<RechargeGem> RechargeGem;
	}
}
