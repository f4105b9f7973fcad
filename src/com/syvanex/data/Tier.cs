/*
 * Serializable Tier entry of name, score and icon per id, with its list wrapper TierMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Tier
	{
		public int id;
		public string name;
		public int score;
		public string icon;
	}

	[Serializable]
	public class TierMgr
	{
		public List<Tier> Tier;
	}
}
