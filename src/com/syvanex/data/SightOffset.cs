/*
 * Serializable SightOffset entry giving one float offsetZ per id, with its list wrapper
 * SightOffsetMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class SightOffset
	{
		public int id;
		public float offsetZ;
	}

	[Serializable]
	public class SightOffsetMgr
	{
		public List<SightOffset> SightOffset;
	}
}
