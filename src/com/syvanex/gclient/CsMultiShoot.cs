/*
 * A gnet.Protocol message of a roleid and a ShootHit list, which is stored by reference and not
 * copied.
 */
using System.Collections.Generic;

namespace com.syvanex.gclient
{
	public class CsMultiShoot : gnet.Protocol
	{
		public int roleid;
		public List<ShootHit> shoots;

		public CsMultiShoot(int roleid, List<ShootHit> shoots)
		{
			this.roleid = roleid;
			this.shoots = shoots;
		}
	}
}
