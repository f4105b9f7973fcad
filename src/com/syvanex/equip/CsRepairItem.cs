/*
 * A gnet.Protocol message carrying an itemid and a gold amount, both filled by its constructor.
 */
namespace com.syvanex.equip
{
	public class CsRepairItem : gnet.Protocol
	{
		public int itemid;
		public int gold;

		public CsRepairItem(int itemid, int gold)
		{
			this.itemid = itemid;
			this.gold = gold;
		}
	}
}
