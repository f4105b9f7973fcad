/*
 * Holds the shared scene name that GameLoading.Start reads to pick the level it loads next.
 */
using UnityEngine;

namespace Commons
{
	public class GlobalLevel
	{
		public static string SyncLevel;
		public const int GreenMap = 1;
	}
}
