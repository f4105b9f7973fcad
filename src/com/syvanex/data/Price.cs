using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Price
	{
		public int id;
		public int gem;
		public int bloodGem;
		public int gold;
	}

	[Serializable]
	public class PriceMgr
	{
		public List<Price> Price;
	}
}
