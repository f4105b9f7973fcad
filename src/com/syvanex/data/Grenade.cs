/*
 * Serializable grenade row with int bar values, a blastEffect id and float speedDown, blindTime,
 * impactRange and damage; GrenadeMgr lists rows.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Grenade
	{
		public int id;
		public int launcher;
		public int bar;
		public int impactRangeBar;
		public int bioBar;
		public float speedDown;
		public int blastEffect;
		public float blindTime;
		public float impactRange;
		public float damage;
	}

	[Serializable]
	public class GrenadeMgr
	{
		public List<Grenade> Grenade;
	}
}
