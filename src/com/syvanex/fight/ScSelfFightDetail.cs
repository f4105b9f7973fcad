/*
 * A gnet.Protocol message of score, exp, currency amounts and per-key durableloss and repaircost
 * dictionaries; Process forwards it to FightManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.fight
{
	public class ScSelfFightDetail : gnet.Protocol
	{
		public int score;
		public int exp;
		public int vipexp;
		public int money;
		public int vipmoney;
		public int bloodgem;
		/// <summary>
		/// reparecost is a single integer, separate from the repaircost dictionary below.
		/// </summary>
		public int reparecost;
		public Dictionary<int, int> durableloss;
		public Dictionary<int, int> repaircost;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
