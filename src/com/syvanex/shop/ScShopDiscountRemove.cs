/*
 * Carries only a shop item id; Process forwards to RechargeManager.
 */
namespace com.syvanex.shop
{
	public class ScShopDiscountRemove : gnet.Protocol
	{
		public int shopitemid;

		public override void Process()
		{
			RechargeManager.Response(this);
		}
	}
}
