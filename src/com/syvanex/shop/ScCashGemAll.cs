/*
 * One cashgemall int; Process goes to RechargeData.Response, not RechargeManager.
 */
namespace com.syvanex.shop
{
	public class ScCashGemAll : gnet.Protocol
	{
		public int cashgemall;

		public override void Process()
		{
			RechargeData.Response(this);
		}
	}
}
