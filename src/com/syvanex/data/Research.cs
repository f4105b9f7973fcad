/*
 * Serializable Research entry of modelType, prototype and maxVersion with no id field; ResearchMgr
 * lists these entries.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Research
	{
		public int modelType;
		public int prototype;
		public int maxVersion;
	}

	[Serializable]
	public class ResearchMgr
	{
		public List<Research> Research;
	}
}
