/*
 * Same shape as ScLeagueMemberOnlineAdd: one role id, forwarded to MatchManager.
 */
namespace com.syvanex.society
{
	public class ScLeagueMemberOnlineRemove : gnet.Protocol
	{
		public int roleid;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
