/*
 * Serializable row of attack, movement and healing figures keyed by id, with its sounds given as
 * int ids rather than resource names; BioPropertyMgr holds every row in one list.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class BioProperty
	{
		public int id;
		public float atkRate;
		public float atkSpeed;
		public float range;
		public float fanAngle;
		public int takeAudio;
		public int bodyAudio;
		public int wallAudio;
		public int fireAudio;
		public int deadAudio;
		public float walkSpeed;
		public float runSpeed;
		public float crouchSpeed;
		public float jumpHeight;
		public float healSpeed;
		public float healWait;
		public float hpPlus;
	}

	[Serializable]
	public class BioPropertyMgr
	{
		public List<BioProperty> BioProperty;
	}
}
