using UnityEngine;
using com.syvanex.system;
using com.syvanex.asset;

namespace Commons
{
	public class GlobalLevel
	{
		public static string SyncLevel;
		public const int GreenMap = 1;
	}
}
