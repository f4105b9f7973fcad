/*
 * Serializable name-to-panel row; BillboardMgr lists all rows in one list.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Billboard
	{
		public string name;
		public string panel;
	}

	[Serializable]
	public class BillboardMgr
	{
		public List<Billboard> Billboard;
	}
}
