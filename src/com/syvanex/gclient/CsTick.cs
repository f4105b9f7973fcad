/*
 * A gnet.Protocol message carrying one bornidx, set by its constructor.
 */
namespace com.syvanex.gclient
{
	public class CsTick : gnet.Protocol
	{
		public int bornidx;

		public CsTick(int bornidx)
		{
			this.bornidx = bornidx;
		}
	}
}
