/*
 * A gnet.Protocol message with winside and a resulttable of HideFightResultInfo keyed by integer;
 * Process forwards it to FightManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.fight
{
	public class ScHideFightResult : gnet.Protocol
	{
		public int winside;
		public Dictionary<int, HideFightResultInfo> resulttable;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
