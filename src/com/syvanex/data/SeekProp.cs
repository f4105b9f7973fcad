using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class SeekProp
	{
		public int id;
		public string res;
		public string icon;
	}

	[Serializable]
	public class SeekPropMgr
	{
		public List<SeekProp> SeekProp;
	}
}
