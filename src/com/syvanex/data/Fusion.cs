/*
 * Serializable row tying an id to a partsId and exchange value; FusionMgr lists rows.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Fusion
	{
		public int id;
		public int partsId;
		public int exchange;
	}

	[Serializable]
	public class FusionMgr
	{
		public List<Fusion> Fusion;
	}
}
