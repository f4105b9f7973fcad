/*
 * Request holding one id int, set by its only constructor.
 */
namespace com.syvanex.society
{
	public class CsLeagueTeamDetail : gnet.Protocol
	{
		public int id;

		public CsLeagueTeamDetail(int id)
		{
			this.id = id;
		}
	}
}
