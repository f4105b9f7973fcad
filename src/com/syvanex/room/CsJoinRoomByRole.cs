/*
 * Request object holding one role id, filled in by its only constructor.
 */
namespace com.syvanex.room
{
	public class CsJoinRoomByRole : gnet.Protocol
	{
		public int roleid;

		public CsJoinRoomByRole(int roleid)
		{
			this.roleid = roleid;
		}
	}
}
