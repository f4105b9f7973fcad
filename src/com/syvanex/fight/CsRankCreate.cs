/*
 * A gnet.Protocol message carrying one type integer, set by its constructor.
 */
namespace com.syvanex.fight
{
	public class CsRankCreate : gnet.Protocol
	{
		public int type;

		public CsRankCreate(int type)
		{
			this.type = type;
		}
	}
}
