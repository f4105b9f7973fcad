/*
 * A gnet.Protocol message of roleid, Vec3 pos, grenadeid and serial; unlike CsGrenadeThrow, it has
 * a serial and no speed.
 */
namespace com.syvanex.gclient
{
	public class CsGrenadeExplode : gnet.Protocol
	{
		public int roleid;
		public Vec3 pos;
		public int grenadeid;
		public int serial;

		public CsGrenadeExplode(int roleid, Vec3 pos, int grenadeid, int serial)
		{
			this.roleid = roleid;
			this.pos = pos;
			this.grenadeid = grenadeid;
			this.serial = serial;
		}
	}
}
