/*
 * Serializable QuickGame entry whose mode field is a list of integers, with its list wrapper
 * QuickGameMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class QuickGame
	{
		public int id;
		public string name;
		public int rank;
		public List<int> mode;
	}

	[Serializable]
	public class QuickGameMgr
	{
		public List<QuickGame> QuickGame;
	}
}
