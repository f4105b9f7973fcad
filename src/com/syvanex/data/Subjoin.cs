/*
 * Serializable Subjoin entry pairing an actorPart string with an integer-to-integer subjoins
 * dictionary and three modifiers; SubjoinMgr lists them.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Subjoin
	{
		public int id;
		public string actorPart;
		public Dictionary<int, int> subjoins;
		public int takeinAcc;
		public int reloadAcc;
		public float speedAcc;
	}

	[Serializable]
	public class SubjoinMgr
	{
		public List<Subjoin> Subjoin;
	}
}
