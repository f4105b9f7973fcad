/*
 * A gnet.Protocol message carrying one roleid, set by its constructor.
 */
namespace com.syvanex.friend
{
	public class CsFriendRequest : gnet.Protocol
	{
		public int roleid;

		public CsFriendRequest(int roleid)
		{
			this.roleid = roleid;
		}
	}
}
