/*
 * Request holding one gift id, assigned in the constructor.
 */
namespace com.syvanex.shop
{
	public class CsBuyVipGift : gnet.Protocol
	{
		public int giftid;

		public CsBuyVipGift(int giftid)
		{
			this.giftid = giftid;
		}
	}
}
