/*
 * Request holding one item id, set by its only constructor.
 */
namespace com.syvanex.shop
{
	public class CsRechargeHonor : gnet.Protocol
	{
		public int itemid;

		public CsRechargeHonor(int itemid)
		{
			this.itemid = itemid;
		}
	}
}
