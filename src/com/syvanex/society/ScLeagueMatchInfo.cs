/*
 * A stage int and a list of LeagueMatchPairInfo pairings; Process forwards to
 * MatchManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.society
{
	public class ScLeagueMatchInfo : gnet.Protocol
	{
		public int stage;
		public List<LeagueMatchPairInfo> matchinfo;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
