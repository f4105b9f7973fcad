/*
 * Serializable PresentItem entry linking an id to an itemId, with its list wrapper PresentItemMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class PresentItem
	{
		public int id;
		public int itemId;
	}

	[Serializable]
	public class PresentItemMgr
	{
		public List<PresentItem> PresentItem;
	}
}
