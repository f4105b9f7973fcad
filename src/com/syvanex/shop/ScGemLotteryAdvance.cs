/*
 * One LotteryHistoryInfo result with a pos; the last three fields repeat the layout of
 * ScGemLotteryPlate, and Process forwards to ActivityManager.
 */
using System.Collections.Generic;

namespace com.syvanex.shop
{
	public class ScGemLotteryAdvance : gnet.Protocol
	{
		public LotteryHistoryInfo result;
		public int pos;
		public List<int> advancedgifts;
		public List<int> finishedgifts;
		public int containsgift;

		public override void Process()
		{
			ActivityManager.Response(this);
		}
	}
}
