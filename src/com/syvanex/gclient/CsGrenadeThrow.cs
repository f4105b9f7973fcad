/*
 * A gnet.Protocol message of roleid, Vec3 pos and speed, and grenadeid, all set by its
 * constructor.
 */
namespace com.syvanex.gclient
{
	public class CsGrenadeThrow : gnet.Protocol
	{
		public int roleid;
		public Vec3 pos;
		public Vec3 speed;
		public int grenadeid;

		public CsGrenadeThrow(int roleid, Vec3 pos, Vec3 speed, int grenadeid)
		{
			this.roleid = roleid;
			this.pos = pos;
			this.speed = speed;
			this.grenadeid = grenadeid;
		}
	}
}
