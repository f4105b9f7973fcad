/*
 * Serializable RoleName entry of first and second strings, with its list wrapper RoleNameMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class RoleName
	{
		public string first;
		public string second;
	}

	[Serializable]
	public class RoleNameMgr
	{
		public List<RoleName> RoleName;
	}
}
