using System.Collections.Generic;

namespace com.syvanex.fight
{
	public class ScSelfFightDetail : gnet.Protocol
	{
		public List<int> durableloss;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
