/*
 * Request holding a name string, stored exactly as the constructor receives it.
 */
namespace com.syvanex.society
{
	public class CsLeagueChartPageByName : gnet.Protocol
	{
		public string name;

		public CsLeagueChartPageByName(string name)
		{
			this.name = name;
		}
	}
}
