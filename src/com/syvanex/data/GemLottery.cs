/*
 * Serializable lottery row of an item and count, currency amounts, a poolRatio float and broadcast
 * value; GemLotteryMgr lists rows.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class GemLottery
	{
		public int id;
		public int item;
		public int itemNum;
		public int gold;
		public int honor;
		public int gem;
		public int exp;
		public int coupon;
		public float poolRatio;
		public int broadcast;
	}

	[Serializable]
	public class GemLotteryMgr
	{
		public List<GemLottery> GemLottery;
	}
}
