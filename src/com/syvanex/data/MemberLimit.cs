/*
 * Serializable MemberLimit entry giving a name and a limit value, with its list wrapper
 * MemberLimitMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class MemberLimit
	{
		public int id;
		public string name;
		public int limit;
	}

	[Serializable]
	public class MemberLimitMgr
	{
		public List<MemberLimit> MemberLimit;
	}
}
