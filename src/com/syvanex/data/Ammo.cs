/*
 * Serializable ammo row of Plus and Bar values keyed by id; AmmoMgr holds all rows in one list for
 * loading together.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Ammo
	{
		public int id;
		public float basicDamagePlus;
		public float minDamagePlus;
		public float effectiveRangePlus;
		public float maxRangePlus;
		public int penetrationPlus;
		public float damagePlusBar;
		public float penetrationPlusBar;
		public float rangePlusBar;
	}

	[Serializable]
	public class AmmoMgr
	{
		public List<Ammo> Ammo;
	}
}
