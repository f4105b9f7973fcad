/*
 * Carries role id, grenade id and a list of TargetDamage entries; Process forwards all three to
 * ClientManager.BombExplode.
 */
using System.Collections.Generic;

namespace com.syvanex.gclient
{
	public class ScBombExplode : gnet.Protocol
	{
		public int roleid;
		public int grenadeid;
		public List<TargetDamage> targets;

		public override void Process()
		{
			ClientManager.BombExplode(roleid, grenadeid, targets);
		}
	}
}
