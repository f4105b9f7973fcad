/*
 * Maps int task keys to int progress values; Process forwards to ActivityManager.
 */
using System.Collections.Generic;

namespace com.syvanex.shop
{
	public class ScDailyTaskInfo : gnet.Protocol
	{
		public Dictionary<int, int> progress;

		public override void Process()
		{
			ActivityManager.Response(this);
		}
	}
}
