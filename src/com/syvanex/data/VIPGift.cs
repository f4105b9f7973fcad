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
	}

	[Serializable]
	public class VIPGiftMgr
	{
		public List<VIPGift> VIPGift;
	}
}
