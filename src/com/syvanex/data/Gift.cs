/*
 * Serializable gift row with name, description, icon and price; GiftMgr lists every row.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Gift
	{
		public int id;
		public string name;
		public string desc;
		public string icon;
		public int price;
	}

	[Serializable]
	public class GiftMgr
	{
		public List<Gift> Gift;
	}
}
