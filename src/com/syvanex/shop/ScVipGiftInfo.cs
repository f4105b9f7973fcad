/*
 * Carries a list of bought ints; Process forwards to ActivityManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.shop
{
	public class ScVipGiftInfo : gnet.Protocol
	{
		public List<int> bought;

		public override void Process()
		{
			ActivityManager.Response(this);
		}
	}
}
