/*
 * Unlike most messages here, both lists start empty rather than null; Process forwards to
 * ActivityManager.
 */
using System.Collections.Generic;

namespace com.syvanex.shop
{
	public class ScGachaResult : gnet.Protocol
	{
		public List<int> gachas = new List<int>();
		public List<int> status = new List<int>();

		public override void Process()
		{
			ActivityManager.Response(this);
		}
	}
}
