/*
 * Result, invite type and member info; Process forwards to MatchManager.Response.
 */
namespace com.syvanex.society
{
	public class ScLeagueAcceptInvite : gnet.Protocol
	{
		public int res;
		public int invitetype;
		public LeagueMemberInfo beinviteroleinfo;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
