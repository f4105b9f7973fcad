/*
 * Request holding one season int, set by its only constructor.
 */
namespace com.syvanex.society
{
	public class CsLeagueFamer : gnet.Protocol
	{
		public int season;

		public CsLeagueFamer(int season)
		{
			this.season = season;
		}
	}
}
