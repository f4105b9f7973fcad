using System.Collections.Generic;
using UnityEngine;
using com.syvanex.gclient;

/// <summary>
/// The firing range's shots go to the range server.
/// </summary>
public static class RangeCommander
{
	public static void Shoot(int roleid, Vector3 from, Vector3 dir, List<TargetHit> targets)
	{
		if (RangeServer.Instance != null) RangeServer.Instance.Shoot(roleid, from, dir, targets);
	}

	public static void MultiShoot(int roleid, List<ShootHit> hits)
	{
		if (RangeServer.Instance != null) RangeServer.Instance.MultiShoot(roleid, hits);
	}
}
