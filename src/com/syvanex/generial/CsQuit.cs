/*
 * Constructor-built message carrying a room id and a reason code.
 */
namespace com.syvanex.generial
{
	public class CsQuit : gnet.Protocol
	{
		public int roomid;
		public int reason;

		public CsQuit(int roomid, int reason)
		{
			this.roomid = roomid;
			this.reason = reason;
		}
	}
}
