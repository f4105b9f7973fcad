/*
 * Serializable Notice entry of one content string, with its list wrapper NoticeMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Notice
	{
		public string content;
	}

	[Serializable]
	public class NoticeMgr
	{
		public List<Notice> Notice;
	}
}
