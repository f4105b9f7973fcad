/*
 * Request object holding one room id, set by its only constructor.
 */
namespace com.syvanex.room
{
	public class CsQuitRoom : gnet.Protocol
	{
		public int roomid;

		public CsQuitRoom(int roomid)
		{
			this.roomid = roomid;
		}
	}
}
