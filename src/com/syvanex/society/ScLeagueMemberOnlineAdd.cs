/*
 * Carries only a role id; Process forwards to MatchManager.Response.
 */
namespace com.syvanex.society
{
	public class ScLeagueMemberOnlineAdd : gnet.Protocol
	{
		public int roleid;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
