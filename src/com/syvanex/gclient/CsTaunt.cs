/*
 * A gnet.Protocol message carrying one roleid, set by its constructor.
 */
namespace com.syvanex.gclient
{
	public class CsTaunt : gnet.Protocol
	{
		public int roleid;

		public CsTaunt(int roleid)
		{
			this.roleid = roleid;
		}
	}
}
