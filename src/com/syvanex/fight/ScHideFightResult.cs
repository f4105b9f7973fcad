using System.Collections.Generic;

namespace com.syvanex.fight
{
	public class ScHideFightResult : gnet.Protocol
	{
		public int winrole;
		public int winside;
		public List<int> resulttable;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
