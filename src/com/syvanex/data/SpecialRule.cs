/*
 * Serializable SpecialRule entry linking a named rule to an itemid, with its list wrapper
 * SpecialRuleMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class SpecialRule
	{
		public int id;
		public string name;
		public int itemid;
	}

	[Serializable]
	public class SpecialRuleMgr
	{
		public List<SpecialRule> SpecialRule;
	}
}
