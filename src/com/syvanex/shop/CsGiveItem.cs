/*
 * Request holding type, item id and role id; the constructor arguments follow that same order.
 */
namespace com.syvanex.shop
{
	public class CsGiveItem : gnet.Protocol
	{
		public int type;
		public int itemid;
		public int roleid;

		public CsGiveItem(int type, int itemid, int roleid)
		{
			this.type = type;
			this.itemid = itemid;
			this.roleid = roleid;
		}
	}
}
