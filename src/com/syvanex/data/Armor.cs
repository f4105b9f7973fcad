/*
 * Serializable armor row pairing each Bar value with an Addend value, keyed by id; ArmorMgr holds
 * every row in one list.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Armor
	{
		public int id;
		public float bulletProtectionBar;
		public float bulletProtectionBarAddend;
		public float blastProtectionBar;
		public float blastProtectionBarAddend;
		public float ArmorBar;
		public float ArmorBarAddend;
		public float speedBar;
		public float speedBarAddend;
	}

	[Serializable]
	public class ArmorMgr
	{
		public List<Armor> Armor;
	}
}
