/*
 * Constructor-built message carrying only a line id.
 */
namespace com.syvanex.room
{
	public class CsCreateRoom : gnet.Protocol
	{
		public int lineid;

		public CsCreateRoom(int lineid)
		{
			this.lineid = lineid;
		}
	}
}
