/*
 * Request holding a single role id, set once by the constructor.
 */
namespace com.syvanex.room
{
	public class CsRoomInviteReject : gnet.Protocol
	{
		public int roleid;

		public CsRoomInviteReject(int roleid)
		{
			this.roleid = roleid;
		}
	}
}
