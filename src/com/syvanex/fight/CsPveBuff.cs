/*
 * A gnet.Protocol message carrying a propid and an add integer, both set by its constructor.
 */
namespace com.syvanex.fight
{
	public class CsPveBuff : gnet.Protocol
	{
		public int propid;
		public int add;

		public CsPveBuff(int propid, int add)
		{
			this.propid = propid;
			this.add = add;
		}
	}
}
