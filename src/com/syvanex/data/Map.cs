/*
 * Declares the serializable Map entry, whose rangeX, rangeY and rangeZ are float lists next to a
 * scene name and audio integers, and MapMgr, which lists all entries.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Map
	{
		public int id;
		public string name;
		public string info;
		public string scene;
		public string icon;
		public int status;
		public int range;
		public List<float> rangeX;
		public List<float> rangeY;
		public List<float> rangeZ;
		public float miniScale;
		public int bgAudio;
		public int stepAudio;
	}

	[Serializable]
	public class MapMgr
	{
		public List<Map> Map;
	}
}
