using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Orders raycast hits nearest first.
/// </summary>
public class RaycastHitComparer : IComparer<RaycastHit>
{
	public static readonly RaycastHitComparer instance = new RaycastHitComparer();

	public int Compare(RaycastHit x, RaycastHit y)
	{
		return x.distance.CompareTo(y.distance);
	}
}
