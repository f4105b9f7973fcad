/*
 * Serializable rule row tying a game mode and map id to a round count and timings; GameRuleMgr
 * lists rows.
 */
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
		public int round;
		public int roundTime;
		public int boomBlastTime;
		public int blastId;
	}

	[Serializable]
	public class GameRuleMgr
	{
		public List<GameRule> GameRule;
	}
}
