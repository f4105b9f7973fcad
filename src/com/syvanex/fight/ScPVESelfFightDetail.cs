/*
 * A gnet.Protocol message that bundles reward amounts, kill and rank numbers, and item, score and
 * medal collections; Process forwards it to FightManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.fight
{
	public class ScPVESelfFightDetail : gnet.Protocol
	{
		public int sumscore;
		public int exp;
		public int vipexp;
		public int bloodgem;
		public int firstwinbloodgem;
		public int money;
		public int vipmoney;
		public int researchpoint;
		public int researchpointmonth;
		public int kill;
		public int combokill;
		public int pick;
		public int rank;
		public int rankdiff;
		public int endlessmoney;
		/// <summary>
		/// items and itemsnum are separate lists, and this type does not require their lengths to
		/// be equal.
		/// </summary>
		public List<int> items;
		public List<int> itemsnum;
		public Dictionary<int, int> scores;
		public Dictionary<int, int> medals;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
