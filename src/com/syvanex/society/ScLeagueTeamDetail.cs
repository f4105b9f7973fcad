/*
 * Full team view with the detail, counters, check-in role ids and a LinkedList of members; Process
 * forwards it to MatchManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.society
{
	public class ScLeagueTeamDetail : gnet.Protocol
	{
		public int id;
		public LeagueTeamDetail detail;
		public int leftfightnum;
		public int point;
		public int createtime;
		public int issign;
		public List<int> checkinroles;
		public int canback;
		public int capacity;
		public LinkedList<LeagueMemberInfo> members;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
