/*
 * Single result int; Process forwards the object to RechargeManager.Response.
 */
namespace com.syvanex.shop
{
	public class ScRechargeHonor : gnet.Protocol
	{
		public int result;

		public override void Process()
		{
			RechargeManager.Response(this);
		}
	}
}
