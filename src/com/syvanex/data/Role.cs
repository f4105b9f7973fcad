/*
 * Declares the serializable Role entry, which combines text fields (name, tp, fpBio, info),
 * several integer codes and gem, bloodGem and gold amounts, and RoleMgr, which lists all entries.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Role
	{
		public int id;
		public string name;
		public string tp;
		public string fpBio;
		public int camp;
		public int gender;
		public int language;
		public int bioProperty;
		public int gem;
		public int bloodGem;
		public int gold;
		public int offsetX;
		public int metal;
		public int bioSkill;
		public int getType;
		public string info;
	}

	[Serializable]
	public class RoleMgr
	{
		public List<Role> Role;
	}
}
