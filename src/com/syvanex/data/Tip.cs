/*
 * Serializable Tip entry of one content string, with its list wrapper TipMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Tip
	{
		public string content;
	}

	[Serializable]
	public class TipMgr
	{
		public List<Tip> Tip;
	}
}
