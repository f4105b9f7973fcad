/*
 * Team detail, a rank number and member names as plain strings; Process forwards to
 * MatchManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.society
{
	public class ScLeagueRecordDetail : gnet.Protocol
	{
		public LeagueTeamDetail detail;
		public int ranknum;
		public List<string> member;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
