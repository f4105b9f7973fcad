/*
 * Carries a single CashItem; Process forwards it to RechargeManager.Response.
 */
namespace com.syvanex.shop
{
	public class ScCashListUpdate : gnet.Protocol
	{
		public CashItem cashitem;

		public override void Process()
		{
			RechargeManager.Response(this);
		}
	}
}
