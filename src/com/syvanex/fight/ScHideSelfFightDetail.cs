/*
 * A gnet.Protocol message of score, exp, currency amounts and a hideprops list; Process forwards
 * it to FightManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.fight
{
	public class ScHideSelfFightDetail : gnet.Protocol
	{
		public int score;
		public int exp;
		public int vipexp;
		public int bloodgem;
		public int firstwinbloodgem;
		public int money;
		public int vipmoney;
		public List<int> hideprops;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
