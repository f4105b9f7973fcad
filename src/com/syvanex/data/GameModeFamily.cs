/*
 * Serializable row grouping mode ids, with mode and special lists each matched by an _offline
 * list; GameModeFamilyMgr lists rows.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class GameModeFamily
	{
		public int id;
		public List<int> mode;
		public List<int> mode_offline;
		public List<int> special;
		public List<int> special_offline;
		public string name;
	}

	[Serializable]
	public class GameModeFamilyMgr
	{
		public List<GameModeFamily> GameModeFamily;
	}
}
