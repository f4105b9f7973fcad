/*
 * Combines the pool, history and ticket fields of ScGemLottery with the gift fields of
 * ScGemLotteryPlate, plus one gemlottery entry; Process forwards to ActivityManager.
 */
using System.Collections.Generic;

namespace com.syvanex.shop
{
	public class ScGemLotteryInfo : gnet.Protocol
	{
		public long cashpool;
		public LotteryHistoryInfo gemlottery;
		public List<LotteryHistoryInfo> historys;
		public int luckytickets;
		public int exchangetickets;
		public List<int> advancedgifts;
		public List<int> finishedgifts;
		public int containsgift;

		public override void Process()
		{
			ActivityManager.Response(this);
		}
	}
}
