/*
 * Offline warrior behaviour. Each combat action is passed straight to Commander, keyed by this
 * warrior's roleid. EnableComponents turns the nav agent, warrior, locomotion and LOD on or off
 * together.
 */
using client;
using com.syvanex.gclient;
using System.Collections.Generic;
using UnityEngine;

public class TPSOfflineBehaviour : TPSBehaviour
{
	public override void Shoot(Vector3 from, Vector3 dir, List<TargetHit> targets, int specialAtkType = 0)
	{
		Commander.Shoot(warrior.roleid, from, dir, targets);
	}

	public override void MultiShoot(List<ShootHit> hits)
	{
		Commander.MultiShoot(warrior.roleid, hits);
	}

	public override void ChangeWeapon(int roleid, int weaponpos)
	{
		// Ammo is read for the roleid argument, which may differ from this warrior's roleid, and
		// is passed to Commander with the change.
		int ammonum = DataPool.GetPlayerData(roleid).GetAmmoNum(weaponpos);
		Commander.ChangeWeapon(roleid, weaponpos, ammonum);
	}

	public override void ThrowGrenade(Vector3 from, Vector3 speed, int grenadeid)
	{
		Commander.ThrowGrenade(warrior.roleid, from, speed, grenadeid);
	}

	public override void ExplodeGrenade(Vector3 from, int grenadeid, int serial)
	{
		Commander.ExplodeGrenade(warrior.roleid, from, grenadeid, serial);
	}

	public override void FillBullet()
	{
		Commander.FillBullet(warrior.roleid);
	}

	public override void FillBulletStop(int times)
	{
		Commander.FillBulletStop(warrior.roleid, times);
	}

	public override void Skill(int skillid)
	{
		Commander.Skill(warrior.roleid, skillid);
	}

	public override void EnableComponents(bool enable)
	{
		if (null != this.navMeshAgent)
		{
			// The agent is stopped only while it is enabled, before it is switched.
			if (this.navMeshAgent.enabled)
			{
				this.navMeshAgent.Stop();
			}
			this.navMeshAgent.enabled = enable;
		}
		this.warrior.enabled = enable;
		if (null != this.locomation)
		{
			if (enable)
			{
				this.locomation.enabled = true;
				// Locomotion is reset each time it is re-enabled, so it starts over instead of
				// resuming.
				this.locomation.Reset();
			}
			else
			{
				this.locomation.enabled = false;
			}
		}
		if (null != this.lod)
		{
			this.lod.enabled = enable;
		}
	}
}
