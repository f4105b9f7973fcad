/*
 * Constructor-built message with a room id and a side value.
 */
namespace com.syvanex.room
{
	public class CsChangeSide : gnet.Protocol
	{
		public int roomid;
		public int side;

		public CsChangeSide(int roomid, int side)
		{
			this.roomid = roomid;
			this.side = side;
		}
	}
}
