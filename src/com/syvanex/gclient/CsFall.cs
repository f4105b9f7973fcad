/*
 * A gnet.Protocol message carrying a roleid and a float velocity, set by its constructor.
 */
namespace com.syvanex.gclient
{
	public class CsFall : gnet.Protocol
	{
		public int roleid;
		public float velocity;

		public CsFall(int roleid, float velocity)
		{
			this.roleid = roleid;
			this.velocity = velocity;
		}
	}
}
