/*
 * RoomStatus pairs a roomid with a RoomInfo from com.syvanex.room, plus integer status, started,
 * membercount and levelid.
 */
using com.syvanex.room;

namespace com.syvanex.fight
{
	public class RoomStatus
	{
		public int roomid;
		public RoomInfo roominfo;
		public int status;
		public int started;
		public int membercount;
		public int levelid;
	}
}
