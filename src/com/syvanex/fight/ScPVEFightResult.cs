using System.Collections.Generic;

namespace com.syvanex.fight
{
	public class ScPVEFightResult : gnet.Protocol
	{
		public int win;
		public int round;
		public Dictionary<int, int> scores;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
