/*
 * Two int lists and containsgift, fields shared with the other gem lottery replies; forwarded to
 * ActivityManager.
 */
using System.Collections.Generic;

namespace com.syvanex.shop
{
	public class ScGemLotteryPlate : gnet.Protocol
	{
		public List<int> advancedgifts;
		public List<int> finishedgifts;
		public int containsgift;

		public override void Process()
		{
			ActivityManager.Response(this);
		}
	}
}
