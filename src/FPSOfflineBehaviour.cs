/*
 * Offline counterpart of the network behaviour. Each player command is applied locally through
 * static commander calls that take the warrior's roleid. Shots go to RangeCommander when
 * Status.mode equals OfflineEvents.RangeMode and to Commander otherwise. Every other command
 * always goes to Commander.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using client;
using client.data;
using com.syvanex.gclient;

public class FPSOfflineBehaviour : FPSBehaviour {

    public override void Shoot(Vector3 from, Vector3 dir, List<TargetHit> targets, int specialAtkType = 0) {
		if(Status.mode == OfflineEvents.RangeMode) {
			RangeCommander.Shoot(this.warrior.roleid, from, dir, targets);
		} else {
			Commander.Shoot(this.warrior.roleid, from, dir, targets);
		}
    }

    public override void MultiShoot(List<ShootHit> hits) {
		if(Status.mode == OfflineEvents.RangeMode) {
			RangeCommander.MultiShoot(this.warrior.roleid, hits);
		} else {
			Commander.MultiShoot(this.warrior.roleid, hits);
		}
    }

    public override void ChangeWeapon(int roleid, int weaponpos) {
        // A weapon change needs the player's reserve ammo for the chosen slot; if there is no
        // PlayerData for the roleid, nothing happens.
        PlayerData pd = DataPool.GetPlayerData(roleid);
        if(pd != null) {
            int reservebullet = pd.GetAmmoNum(weaponpos);
            Commander.ChangeWeapon(roleid, weaponpos, reservebullet);
        }
    }

    public override void ThrowGrenade(Vector3 from, Vector3 speed, int grenadeid) {
        Commander.ThrowGrenade(this.warrior.roleid, from, speed, grenadeid);
    }
	
	public override void ExplodeGrenade(Vector3 from, int grenadeid, int serial) {
		StartCoroutine(GrenadeExplodeTask(from, grenadeid, serial));
	}

    public override void FillBullet() {
        Commander.FillBullet(this.warrior.roleid);
	}
	
	public override void FillBulletStop(int times) {
		Commander.FillBulletStop(this.warrior.roleid, times);
	}

	public override void Fall(float velocityY) {
		Commander.Fall(this.warrior.roleid, velocityY);
	}
	
	private IEnumerator GrenadeExplodeTask(Vector3 from, int grenadeid, int serial) {
		// Waits one frame before reporting the explosion, so the report lands after the rest of
		// the current frame's work.
		yield return 0;
		Commander.ExplodeGrenade(this.warrior.roleid, from, grenadeid, serial);
	}
}
