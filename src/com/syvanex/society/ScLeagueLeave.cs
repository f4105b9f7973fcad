/*
 * Leave type and role id; Process forwards to MatchManager.Response.
 */
namespace com.syvanex.society
{
	public class ScLeagueLeave : gnet.Protocol
	{
		public int leavetype;
		public int roleid;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
