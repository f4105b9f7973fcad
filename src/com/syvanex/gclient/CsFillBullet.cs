/*
 * A gnet.Protocol message carrying one roleid, set by its constructor.
 */
namespace com.syvanex.gclient
{
	public class CsFillBullet : gnet.Protocol
	{
		public int roleid;

		public CsFillBullet(int roleid)
		{
			this.roleid = roleid;
		}
	}
}
