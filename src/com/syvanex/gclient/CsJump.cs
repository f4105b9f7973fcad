/*
 * A gnet.Protocol message carrying a roleid with Vec3 pos and speed, all set by its constructor.
 */
namespace com.syvanex.gclient
{
	public class CsJump : gnet.Protocol
	{
		public int roleid;
		public Vec3 pos;
		public Vec3 speed;

		public CsJump(int roleid, Vec3 pos, Vec3 speed)
		{
			this.roleid = roleid;
			this.pos = pos;
			this.speed = speed;
		}
	}
}
