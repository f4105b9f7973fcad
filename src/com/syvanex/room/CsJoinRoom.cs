/*
 * Constructor-built message with room id and password; OctetsStream writes a null password as
 * empty.
 */
namespace com.syvanex.room
{
	public class CsJoinRoom : gnet.Protocol
	{
		public int roomid;
		public string password;

		public CsJoinRoom(int roomid, string password)
		{
			this.roomid = roomid;
			this.password = password;
		}
	}
}
