/*
 * Kickout type and role id; Process forwards to MatchManager.Response.
 */
namespace com.syvanex.society
{
	public class ScLeagueKickout : gnet.Protocol
	{
		public int kickouttype;
		public int kickoutroleid;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
