/*
 * Serializable Sight entry of zoom values, zoom timing and fireSpeedDown under an id, with its
 * list wrapper SightMgr.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Sight
	{
		public int id;
		public int type;
		public float zoom;
		public float openingZoom;
		public float zoomTime;
		public float zoomDuration;
		public float fireSpeedDown;
	}

	[Serializable]
	public class SightMgr
	{
		public List<Sight> Sight;
	}
}
