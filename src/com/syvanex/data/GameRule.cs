using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class GameRule
	{
		public int id;
		public string name;
		public int gameMode;
		public int mapId;
	}

	[Serializable]
	public class GameRuleMgr
	{
		public List<GameRule> GameRule;
	}
}
