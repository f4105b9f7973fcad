/*
 * A gnet.Protocol message carrying one partid, filled by its constructor.
 */
namespace com.syvanex.equip
{
	public class CsBuyParts : gnet.Protocol
	{
		public int partid;

		public CsBuyParts(int partid)
		{
			this.partid = partid;
		}
	}
}
