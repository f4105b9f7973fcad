/*
 * Maps int keys to LeagueChartSimpleInfo teams; Process forwards the whole object to MatchManager.
 */
using System.Collections.Generic;

namespace com.syvanex.society
{
	public class ScLeagueRecommendTeam : gnet.Protocol
	{
		public Dictionary<int, LeagueChartSimpleInfo> teams;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
