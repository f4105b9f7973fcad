/*
 * Carries a list of ShopDiscountInfo entries; Process forwards it to RechargeManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.shop
{
	public class ScShopDiscountInfo : gnet.Protocol
	{
		public List<ShopDiscountInfo> items;

		public override void Process()
		{
			RechargeManager.Response(this);
		}
	}
}
