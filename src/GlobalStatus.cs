using UnityEngine;
using com.syvanex.system;

public sealed class GlobalStatus
{
	public static bool rewarding = false;

	public static void Reset()
	{
		rewarding = false;
	}
}
