/*
 * Maps int keys to user Property records; Process forwards the map to MatchManager.
 */
using System.Collections.Generic;
using com.syvanex.user;

namespace com.syvanex.society
{
	public class ScLeagueJoinList : gnet.Protocol
	{
		public Dictionary<int, Property> infos;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
