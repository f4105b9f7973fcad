/*
 * Serializable wrapper holding every GameMode row in one list.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class GameModeMgr
	{
		public List<GameMode> GameMode;
	}
}
