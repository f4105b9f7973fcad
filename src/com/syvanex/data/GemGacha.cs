/*
 * Serializable row linking an itemId and roleId with a gold amount; GemGachaMgr lists rows.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class GemGacha
	{
		public int id;
		public int itemId;
		public int roleId;
		public int gold;
	}

	[Serializable]
	public class GemGachaMgr
	{
		public List<GemGacha> GemGacha;
	}
}
