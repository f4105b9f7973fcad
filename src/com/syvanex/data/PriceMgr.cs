/*
 * Serializable PriceMgr wrapper whose single list, named Price, holds Price entries.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class PriceMgr
	{
		public List<Price> Price;
	}
}
