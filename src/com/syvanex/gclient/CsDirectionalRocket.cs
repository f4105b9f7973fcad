/*
 * A gnet.Protocol message of a roleid, a Vec3 list and a Vec3 speed; the constructor keeps the
 * caller's list rather than copying it.
 */
using System.Collections.Generic;

namespace com.syvanex.gclient
{
	public class CsDirectionalRocket : gnet.Protocol
	{
		public int roleid;
		public List<Vec3> pos;
		public Vec3 speed;

		public CsDirectionalRocket(int roleid, List<Vec3> pos, Vec3 speed)
		{
			this.roleid = roleid;
			this.pos = pos;
			this.speed = speed;
		}
	}
}
