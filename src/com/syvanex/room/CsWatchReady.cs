/*
 * Request holding a room id and an int ready value, both set by the constructor.
 */
namespace com.syvanex.room
{
	public class CsWatchReady : gnet.Protocol
	{
		public int roomid;
		public int ready;

		public CsWatchReady(int roomid, int ready)
		{
			this.roomid = roomid;
			this.ready = ready;
		}
	}
}
