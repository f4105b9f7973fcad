using System.Collections.Generic;

namespace com.syvanex.society
{
	public class ScLeagueTeamDetail : gnet.Protocol
	{
		public int id;
		public LeagueTeamDetail detail;
		public int leftfightnum;
		public int point;
		public long createtime;
		public int issign;
		public List<int> checkinroles;
		public int canback;
		public int capacity;
		public List<LeagueMemberInfo> members;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
