/*
 * Request holding one page number, set by the constructor.
 */
namespace com.syvanex.society
{
	public class CsLeagueChartList : gnet.Protocol
	{
		public int page;

		public CsLeagueChartList(int page)
		{
			this.page = page;
		}
	}
}
