/*
 * Constructor-built message with a room id and a RoomInfo.
 */
namespace com.syvanex.room
{
	public class CsChangeRoom : gnet.Protocol
	{
		public int roomid;
		public RoomInfo roominfo;

		public CsChangeRoom(int roomid, RoomInfo roominfo)
		{
			this.roomid = roomid;
			this.roominfo = roominfo;
		}
	}
}
