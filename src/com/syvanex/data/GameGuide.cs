/*
 * Serializable guide row of title, content, tip, picture, indicator and effect strings plus an
 * audio id; GameGuideMgr lists every row.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class GameGuide
	{
		public int id;
		public string content;
		public string title;
		public string tip;
		public string pic;
		public string indicator;
		public string effect;
		public int audio0;
	}

	[Serializable]
	public class GameGuideMgr
	{
		public List<GameGuide> GameGuide;
	}
}
