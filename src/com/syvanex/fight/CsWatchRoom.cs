/*
 * A gnet.Protocol message carrying a roomid and a password string, both set by its constructor.
 */
namespace com.syvanex.fight
{
	public class CsWatchRoom : gnet.Protocol
	{
		public int roomid;
		public string password;

		public CsWatchRoom(int roomid, string password)
		{
			this.roomid = roomid;
			this.password = password;
		}
	}
}
