/*
 * Constructor-built message carrying a single line value.
 */
namespace com.syvanex.room
{
	public class CsGetRoomList : gnet.Protocol
	{
		public int line;

		public CsGetRoomList(int line)
		{
			this.line = line;
		}
	}
}
