/*
 * Serializable config row holding endPlayerCount; GlobalConfigMgr wraps it in a list.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class GlobalConfig
	{
		public int endPlayerCount;
	}

	[Serializable]
	public class GlobalConfigMgr
	{
		public List<GlobalConfig> GlobalConfig;
	}
}
