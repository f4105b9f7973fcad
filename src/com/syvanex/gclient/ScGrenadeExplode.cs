/*
 * Carries role, grenade id, serial, position and damage list; Process converts the position with
 * toVector3 and forwards everything to ClientManager.GrenadeExplode.
 */
using System.Collections.Generic;

namespace com.syvanex.gclient
{
	public class ScGrenadeExplode : gnet.Protocol
	{
		public int roleid;
		public int grenadeid;
		public int serial;
		public Vec3 pos;
		public List<TargetDamage> targets;

		public override void Process()
		{
			ClientManager.GrenadeExplode(roleid, grenadeid, serial, pos.toVector3(), targets);
		}
	}
}
