/*
 * Request holding a LeagueTeamDetail reference, which is stored without copying.
 */
namespace com.syvanex.society
{
	public class CsLeagueUpdateInfo : gnet.Protocol
	{
		public LeagueTeamDetail detail;

		public CsLeagueUpdateInfo(LeagueTeamDetail detail)
		{
			this.detail = detail;
		}
	}
}
