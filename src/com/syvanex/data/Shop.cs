/*
 * Serializable Shop entry tying an itemId to gem, bloodGem and gold prices with discount, renewal
 * and unlockLevel; ShopMgr lists them.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Shop
	{
		public int id;
		public int itemId;
		public int group;
		public int gem;
		public int bloodGem;
		public int gold;
		public int discount;
		public int renewal;
		public int unlockLevel;
	}

	[Serializable]
	public class ShopMgr
	{
		public List<Shop> Shop;
	}
}
