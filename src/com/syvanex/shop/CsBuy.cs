/*
 * Request pairing an item id with num, both set by the constructor.
 */
namespace com.syvanex.shop
{
	public class CsBuy : gnet.Protocol
	{
		public int itemid;
		public int num;

		public CsBuy(int itemid, int num)
		{
			this.itemid = itemid;
			this.num = num;
		}
	}
}
