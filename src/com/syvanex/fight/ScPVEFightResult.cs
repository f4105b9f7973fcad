using System.Collections.Generic;

namespace com.syvanex.fight
{
	public class ScPVEFightResult : gnet.Protocol
	{
		public int round;
		public List<int> scores;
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
