/*
 * One status int; Process goes to RechargeData.Response, not RechargeManager.
 */
namespace com.syvanex.shop
{
	public class ScShopDiscountStatus : gnet.Protocol
	{
		public int status;

		public override void Process()
		{
			RechargeData.Response(this);
		}
	}
}
