/*
 * Serializable id-and-note row; EquipGroupMgr holds every row in one list.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class EquipGroup
	{
		public int id;
		public string note;
	}

	[Serializable]
	public class EquipGroupMgr
	{
		public List<EquipGroup> EquipGroup;
	}
}
