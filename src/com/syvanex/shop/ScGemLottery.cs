/*
 * Long cash pool, a list of history entries and two ticket counts; Process forwards everything to
 * ActivityManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.shop
{
	public class ScGemLottery : gnet.Protocol
	{
		public long cashpool;
		public List<LotteryHistoryInfo> results;
		public int luckytickets;
		public int exchangetickets;

		public override void Process()
		{
			ActivityManager.Response(this);
		}
	}
}
