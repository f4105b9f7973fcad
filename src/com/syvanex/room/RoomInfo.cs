/*
 * Plain settings record for a room: ten public fields, eight ints and the title and password
 * strings, with no logic.
 */
namespace com.syvanex.room
{
	public class RoomInfo
	{
		public int gamemode;
		public int mapid;
		public int equiplimitid;
		public int playerlimits;
		public int flags;
		public string title;
		public string password;
		public int autoaim;
		public int watchlimit;
		public int blackmode;
	}
}
