/*
 * The cards field maps int keys to long values; Process forwards to ActivityManager.
 */
using System.Collections.Generic;

namespace com.syvanex.shop
{
	public class ScCardInfo : gnet.Protocol
	{
		public Dictionary<int, long> cards;

		public override void Process()
		{
			ActivityManager.Response(this);
		}
	}
}
