/*
 * Serializable LocLocalNotifi entry holding one content string, with its list wrapper
 * LocLocalNotifiMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class LocLocalNotifi
	{
		public string content;
	}

	[Serializable]
	public class LocLocalNotifiMgr
	{
		public List<LocLocalNotifi> LocLocalNotifi;
	}
}
