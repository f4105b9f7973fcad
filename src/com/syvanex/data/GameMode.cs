using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class GameMode
	{
		public int id;
		public string name;
		public int newMode;
	}

	[Serializable]
	public class GameModeMgr
	{
		public List<GameMode> GameMode;
	}
}
