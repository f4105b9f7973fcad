/*
 * Status int plus a list of used ints; Process forwards to RechargeManager.
 */
using System.Collections.Generic;

namespace com.syvanex.shop
{
	public class ScFirstAddCashSync : gnet.Protocol
	{
		public int status;
		public List<int> used;

		public override void Process()
		{
			RechargeManager.Response(this);
		}
	}
}
