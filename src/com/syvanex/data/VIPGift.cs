/*
 * Serializable VIPGift entry with a pic string, a gem amount, a vipLevel, a title and info;
 * VIPGiftMgr lists them.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class VIPGift
	{
		public int id;
		public string pic;
		public int gem;
		public int vipLevel;
		public string title;
		public string info;
	}

	[Serializable]
	public class VIPGiftMgr
	{
		public List<VIPGift> VIPGift;
	}
}
