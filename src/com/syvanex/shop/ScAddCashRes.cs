/*
 * Here orderid is a string, unlike the long in ScAddCashOrderInfo; Process forwards to
 * RechargeManager.
 */
namespace com.syvanex.shop
{
	public class ScAddCashRes : gnet.Protocol
	{
		public int cashitemid;
		public string orderid;
		public int result;

		public override void Process()
		{
			RechargeManager.Response(this);
		}
	}
}
