/*
 * Serializable Part entry with price, maxHolding and model codes, with its list wrapper PartMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Part
	{
		public int id;
		public int chip;
		public string name;
		public int modelType;
		public int parts;
		public int maxHolding;
		public int price;
	}

	[Serializable]
	public class PartMgr
	{
		public List<Part> Part;
	}
}
