/*
 * Request holding a room id and an int state, both set by the constructor.
 */
namespace com.syvanex.room
{
	public class CsRoomReady : gnet.Protocol
	{
		public int roomid;
		public int state;

		public CsRoomReady(int roomid, int state)
		{
			this.roomid = roomid;
			this.state = state;
		}
	}
}
