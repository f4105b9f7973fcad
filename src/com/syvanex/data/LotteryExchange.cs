/*
 * Serializable LotteryExchange entry linking an id to an itemId, with its list wrapper
 * LotteryExchangeMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class LotteryExchange
	{
		public int id;
		public int itemId;
	}

	[Serializable]
	public class LotteryExchangeMgr
	{
		public List<LotteryExchange> LotteryExchange;
	}
}
