/*
 * Holds one shared rewarding flag, which Reset sets back to false.
 */
using UnityEngine;

public sealed class GlobalStatus
{
	public static bool rewarding = false;

	public static void Reset()
	{
		rewarding = false;
	}
}
