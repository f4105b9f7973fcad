/*
 * A gnet.Protocol message with roleid and result; Process forwards it to VoteManager.Response.
 */
namespace com.syvanex.fight
{
	public class ScVoteKickout : gnet.Protocol
	{
		public int roleid;
		public int result;

		public override void Process()
		{
			VoteManager.Response(this);
		}
	}
}
