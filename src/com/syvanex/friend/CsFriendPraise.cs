/*
 * A gnet.Protocol message carrying one roleid, set by its constructor.
 */
namespace com.syvanex.friend
{
	public class CsFriendPraise : gnet.Protocol
	{
		public int roleid;

		public CsFriendPraise(int roleid)
		{
			this.roleid = roleid;
		}
	}
}
