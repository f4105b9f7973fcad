/*
 * Serializable data holders: each Rank has an id, name and icon string; RankMgr keeps a list of
 * them.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Rank
	{
		public int id;
		public string rankName;
		public string icon;
	}

	[Serializable]
	public class RankMgr
	{
		public List<Rank> Rank;
	}
}
