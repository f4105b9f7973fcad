/*
 * Request holding one stage int, set by its only constructor.
 */
namespace com.syvanex.society
{
	public class CsLeagueMatchInfo : gnet.Protocol
	{
		public int stage;

		public CsLeagueMatchInfo(int stage)
		{
			this.stage = stage;
		}
	}
}
