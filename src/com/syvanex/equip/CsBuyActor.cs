/*
 * Message type derived from gnet.Protocol that carries one actorid, filled by its constructor.
 */
namespace com.syvanex.equip
{
	public class CsBuyActor : gnet.Protocol
	{
		public int actorid;

		public CsBuyActor(int actorid)
		{
			this.actorid = actorid;
		}
	}
}
