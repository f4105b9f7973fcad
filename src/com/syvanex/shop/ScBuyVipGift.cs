/*
 * Result and gift id; Process hands the object to ActivityManager.Response.
 */
namespace com.syvanex.shop
{
	public class ScBuyVipGift : gnet.Protocol
	{
		public int result;
		public int giftid;

		public override void Process()
		{
			ActivityManager.Response(this);
		}
	}
}
