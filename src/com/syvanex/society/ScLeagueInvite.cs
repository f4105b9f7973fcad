/*
 * Invite type plus a LeagueMemberInfo; Process forwards to MatchManager.Response.
 */
namespace com.syvanex.society
{
	public class ScLeagueInvite : gnet.Protocol
	{
		public int invitetype;
		public LeagueMemberInfo inviteroleinfo;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
