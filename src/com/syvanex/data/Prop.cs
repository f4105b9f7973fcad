/*
 * Serializable Prop entry (type, time, float val, boxResource) with its list wrapper PropMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Prop
	{
		public int id;
		public int type;
		public int time;
		public float val;
		public string boxResource;
	}

	[Serializable]
	public class PropMgr
	{
		public List<Prop> Prop;
	}
}
