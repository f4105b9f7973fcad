/*
 * Serializable LotteryPrice entry pairing an id with a price, with its list wrapper
 * LotteryPriceMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class LotteryPrice
	{
		public int id;
		public int price;
	}

	[Serializable]
	public class LotteryPriceMgr
	{
		public List<LotteryPrice> LotteryPrice;
	}
}
