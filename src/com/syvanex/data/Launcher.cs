/*
 * Declares the serializable Launcher entry, mostly float timing, speed and scale values under an
 * integer id, and LauncherMgr, which lists every entry.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Launcher
	{
		public int id;
		public int grenader;
		public int actType;
		public float shootFreq;
		public float launchTime;
		public float launchSpeed;
		public float fillTime;
		public float boostY;
		public float fireIdle;
		public float missileScale;
	}

	[Serializable]
	public class LauncherMgr
	{
		public List<Launcher> Launcher;
	}
}
