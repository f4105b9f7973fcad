/*
 * Serializable SeekWeaponGroup entry with diamond, honor and gold prices and a monthCard integer
 * list, plus its list wrapper SeekWeaponGroupMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class SeekWeaponGroup
	{
		public int id;
		public string name;
		public string info;
		public string icon;
		public int diamondPrice;
		public int honorPrice;
		public int goldPrice;
		public List<int> monthCard;
	}

	[Serializable]
	public class SeekWeaponGroupMgr
	{
		public List<SeekWeaponGroup> SeekWeaponGroup;
	}
}
