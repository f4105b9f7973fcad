/*
 * Serializable VIP entry that is keyed by level rather than id and carries gold, exp, recharge and
 * gift values; VIPMgr lists them.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class VIP
	{
		public int level;
		public int gold;
		public int exp;
		public int recharge;
		public int vipGift;
		public int vipShow;
	}

	[Serializable]
	public class VIPMgr
	{
		public List<VIP> VIP;
	}
}
