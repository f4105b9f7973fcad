/*
 * Declares the serializable InitialProp entry, which pairs text fields with integer currency
 * amounts and two modifiers, and InitialPropMgr, whose one list holds all entries.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class InitialProp
	{
		public int Id;
		public int group;
		public string name;
		public string icon;
		public int isTeam;
		public int gem;
		public int bloodGem;
		public int gold;
		public int reloadAcc;
		public float speedAcc;
	}

	[Serializable]
	public class InitialPropMgr
	{
		public List<InitialProp> InitialProp;
	}
}
