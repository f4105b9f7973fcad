/*
 * Carries a long orderid and a cashitemid; Process forwards to RechargeManager.Response.
 */
namespace com.syvanex.shop
{
	public class ScAddCashOrderInfo : gnet.Protocol
	{
		public long orderid;
		public int cashitemid;

		public override void Process()
		{
			RechargeManager.Response(this);
		}
	}
}
