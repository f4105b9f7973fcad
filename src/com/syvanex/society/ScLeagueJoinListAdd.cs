/*
 * One role id with its user Property; Process forwards to MatchManager.Response.
 */
using com.syvanex.user;

namespace com.syvanex.society
{
	public class ScLeagueJoinListAdd : gnet.Protocol
	{
		public int roleid;
		public Property info;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
