/*
 * A gnet.Protocol message carrying a roleid and a times count, set by its constructor.
 */
namespace com.syvanex.gclient
{
	public class CsFillBulletStop : gnet.Protocol
	{
		public int roleid;
		public int times;

		public CsFillBulletStop(int roleid, int times)
		{
			this.roleid = roleid;
			this.times = times;
		}
	}
}
