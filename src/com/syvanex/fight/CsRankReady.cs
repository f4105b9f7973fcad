/*
 * A gnet.Protocol message carrying integer ready and type values, set by its constructor.
 */
namespace com.syvanex.fight
{
	public class CsRankReady : gnet.Protocol
	{
		public int ready;
		public int type;

		public CsRankReady(int ready, int type)
		{
			this.ready = ready;
			this.type = type;
		}
	}
}
