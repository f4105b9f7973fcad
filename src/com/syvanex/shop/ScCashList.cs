/*
 * Carries a CashItem list; Process forwards the whole object to RechargeManager.
 */
using System.Collections.Generic;

namespace com.syvanex.shop
{
	public class ScCashList : gnet.Protocol
	{
		public List<CashItem> cashs;

		public override void Process()
		{
			RechargeManager.Response(this);
		}
	}
}
