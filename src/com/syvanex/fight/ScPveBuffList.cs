/*
 * A gnet.Protocol message giving a roleid and a buffs integer list; Process forwards it to
 * FightManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.fight
{
	public class ScPveBuffList : gnet.Protocol
	{
		public int roleid;
		public List<int> buffs;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
