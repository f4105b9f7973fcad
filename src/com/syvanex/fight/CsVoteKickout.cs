/*
 * A gnet.Protocol message naming a roleid and an integer reason, both set by its constructor.
 */
namespace com.syvanex.fight
{
	public class CsVoteKickout : gnet.Protocol
	{
		public int roleid;
		public int reason;

		public CsVoteKickout(int roleid, int reason)
		{
			this.roleid = roleid;
			this.reason = reason;
		}
	}
}
