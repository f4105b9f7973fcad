/*
 * A gnet.Protocol message with ranktype, ownerid and a RankPlayerInfo list; Process forwards it to
 * RankManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.fight
{
	public class ScRankTeamInfo : gnet.Protocol
	{
		public int ranktype;
		public int ownerid;
		public List<RankPlayerInfo> players;

		public override void Process()
		{
			RankManager.Response(this);
		}
	}
}
