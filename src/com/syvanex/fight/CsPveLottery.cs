/*
 * A gnet.Protocol message carrying one type integer, set by its constructor.
 */
namespace com.syvanex.fight
{
	public class CsPveLottery : gnet.Protocol
	{
		public int type;

		public CsPveLottery(int type)
		{
			this.type = type;
		}
	}
}
