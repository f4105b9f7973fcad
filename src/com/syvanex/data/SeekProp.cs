/*
 * Declares the serializable SeekProp entry, which holds movement and size floats (speed, jump,
 * radius, height), camera distance and height, effect names and sound ids, and SeekPropMgr, which
 * lists all entries.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class SeekProp
	{
		public int id;
		public string res;
		public string icon;
		public string name;
		public float speed;
		public float jump;
		public float radius;
		public float height;
		public float heightModify;
		public float cameraDis;
		public float cameraHigh;
		public float rotation;
		public string transformEffect;
		public string hitEffect;
		public string deathEffect;
		public int jumpSoundId;
		public int deathSoundId;
	}

	[Serializable]
	public class SeekPropMgr
	{
		public List<SeekProp> SeekProp;
	}
}
