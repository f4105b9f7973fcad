/*
 * Request pairing a role id with a room id, both set together by the constructor.
 */
namespace com.syvanex.room
{
	public class CsRoomInvite : gnet.Protocol
	{
		public int roleid;
		public int roomid;

		public CsRoomInvite(int roleid, int roomid)
		{
			this.roleid = roleid;
			this.roomid = roomid;
		}
	}
}
