/*
 * Serializable level-to-name row; ClanRankMgr lists every row.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class ClanRank
	{
		public int level;
		public string name;
	}

	[Serializable]
	public class ClanRankMgr
	{
		public List<ClanRank> ClanRank;
	}
}
