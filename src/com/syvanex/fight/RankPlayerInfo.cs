/*
 * RankPlayerInfo holds a roleid, name, rank, vipstatus, iconid and a medals integer dictionary.
 */
using System.Collections.Generic;

namespace com.syvanex.fight
{
	public class RankPlayerInfo
	{
		public int roleid;
		public string name;
		public int rank;
		public int vipstatus;
		public int iconid;
		public Dictionary<int, int> medals;
	}
}
