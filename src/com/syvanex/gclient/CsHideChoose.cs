/*
 * A gnet.Protocol message carrying choose and thing integers, set by its constructor.
 */
namespace com.syvanex.gclient
{
	public class CsHideChoose : gnet.Protocol
	{
		public int choose;
		public int thing;

		public CsHideChoose(int choose, int thing)
		{
			this.choose = choose;
			this.thing = thing;
		}
	}
}
