/*
 * Request bundling a LeagueTeamDetail with a role id list; the constructor stores both references
 * rather than copies, so later changes to the caller's list show up here.
 */
using System.Collections.Generic;

namespace com.syvanex.society
{
	public class CsLeagueCreateTeam : gnet.Protocol
	{
		public LeagueTeamDetail detail;
		public List<int> roleids;

		public CsLeagueCreateTeam(LeagueTeamDetail detail, List<int> roleids)
		{
			this.detail = detail;
			this.roleids = roleids;
		}
	}
}
