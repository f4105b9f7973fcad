/*
 * Carries one ShopDiscountInfo; Process forwards it to RechargeManager.Response.
 */
namespace com.syvanex.shop
{
	public class ScShopDiscountAdd : gnet.Protocol
	{
		public ShopDiscountInfo iteminfo;

		public override void Process()
		{
			RechargeManager.Response(this);
		}
	}
}
