/*
 * A gnet.Protocol message of a roleid, one ShootHit and specialatktype, set by its constructor;
 * CsMultiShoot carries a list instead.
 */
namespace com.syvanex.gclient
{
	public class CsShoot : gnet.Protocol
	{
		public int roleid;
		public ShootHit shoot;
		public int specialatktype;

		public CsShoot(int roleid, ShootHit shoot, int specialatktype)
		{
			this.roleid = roleid;
			this.shoot = shoot;
			this.specialatktype = specialatktype;
		}
	}
}
