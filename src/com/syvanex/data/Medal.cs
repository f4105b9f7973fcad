/*
 * Serializable Medal entry with a name and two integer type codes, listed by MedalMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Medal
	{
		public int id;
		public string name;
		public int levelType;
		public int weaponSubType;
	}

	[Serializable]
	public class MedalMgr
	{
		public List<Medal> Medal;
	}
}
