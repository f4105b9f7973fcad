using System.Collections.Generic;

namespace com.syvanex.fight
{
	public class ScFightResult : gnet.Protocol
	{
		public int win;
		public int winrole;
		public int winside;
		public List<int> resulttable;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
