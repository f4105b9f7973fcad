/*
 * Serializable audio row naming a source with delay, volume, loop and gap; AudioMgr lists them.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Audio
	{
		public int id;
		public string source;
		public float delay;
		public float volume;
		public float loop;
		public float gap;
	}

	[Serializable]
	public class AudioMgr
	{
		public List<Audio> Audio;
	}
}
