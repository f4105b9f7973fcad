/*
 * Serializable row giving a name its level and tip number; DeblockMgr lists rows.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Deblock
	{
		public string name;
		public int level;
		public int tip;
	}

	[Serializable]
	public class DeblockMgr
	{
		public List<Deblock> Deblock;
	}
}
