/*
 * Declares the serializable Melee entry, which holds normal and heavy variants of range, speed,
 * fan angle, audio sources and hit-audio delay, and MeleeMgr, which lists all entries.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Melee
	{
		public int id;
		public int actType;
		public float range;
		public float speed;
		public float fanAngle;
		public float heavyRange;
		public float heavySpeed;
		public float heavyFanAngle;
		public IList<int> fx;
		public string bodyAudioSource;
		public string wallAudioSource;
		public string heavyBodyAudioSource;
		public string heavyWallAudioSource;
		public float hitAudioDelay;
		public float heavyHitAudioDelay;
	}

	[Serializable]
	public class MeleeMgr
	{
		public List<Melee> Melee;
	}
}
