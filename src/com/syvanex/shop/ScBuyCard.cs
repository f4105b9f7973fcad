/*
 * Result, card id and a long desttime; Process forwards to ActivityManager, not RechargeManager.
 */
namespace com.syvanex.shop
{
	public class ScBuyCard : gnet.Protocol
	{
		public int result;
		public int cardid;
		public long desttime;

		public override void Process()
		{
			ActivityManager.Response(this);
		}
	}
}
