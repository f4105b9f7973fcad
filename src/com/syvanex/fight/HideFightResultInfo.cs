/*
 * HideFightResultInfo repeats the FightResultInfo fields and adds a hidemedals integer dictionary;
 * the two types share no base type.
 */
using System.Collections.Generic;

namespace com.syvanex.fight
{
	public class HideFightResultInfo
	{
		public int side;
		public int killcount;
		public int diecount;
		public int starscore;
		public int equipbeststar;
		public Dictionary<int, int> hidemedals;
	}
}
