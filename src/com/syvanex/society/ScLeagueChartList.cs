/*
 * Page index, total pages and a LinkedList of teams, which is walked in order rather than indexed;
 * forwarded to MatchManager.
 */
using System.Collections.Generic;

namespace com.syvanex.society
{
	public class ScLeagueChartList : gnet.Protocol
	{
		public int pageindex;
		public int totalpage;
		public LinkedList<LeagueChartSimpleInfo> leagueteams;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
