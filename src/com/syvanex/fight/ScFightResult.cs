/*
 * A gnet.Protocol message with winrole, winside and a resulttable of FightResultInfo keyed by
 * integer; Process forwards it to FightManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.fight
{
	public class ScFightResult : gnet.Protocol
	{
		public int winrole;
		public int winside;
		public Dictionary<int, FightResultInfo> resulttable;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
