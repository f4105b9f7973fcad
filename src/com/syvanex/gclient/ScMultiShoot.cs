/*
 * Carries a shooter id and a list of ShootDamage entries; Process forwards both to
 * ClientManager.MultiShoot.
 */
using System.Collections.Generic;

namespace com.syvanex.gclient
{
	public class ScMultiShoot : gnet.Protocol
	{
		public int shooterid;
		public List<ShootDamage> shoots;

		public override void Process()
		{
			ClientManager.MultiShoot(shooterid, shoots);
		}
	}
}
