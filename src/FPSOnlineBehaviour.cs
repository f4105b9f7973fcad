/*
 * Online counterpart of the offline behaviour. Each player command is packed into a message
 * carrying the warrior's roleid and sent through RoomServer.Instance. Unity vectors are converted
 * with BeanConverter, and shot directions go through toDirBean. Nothing is applied locally except
 * the hit indicator in Shoot.
 */
using System;
using UnityEngine;
using client;
using com.syvanex.gclient;
using client.data;

public class FPSOnlineBehaviour : FPSBehaviour {
	
    public override void Shoot (Vector3 from, Vector3 dir, System.Collections.Generic.List<TargetHit> targets, int specialAtkType = 0) {
		// The indicator is told whether at least one target was hit; for example, an empty targets
		// list passes false.
		FlukeIndicator.Show(targets.Count > 0);
		RoomServer.Instance.Send(new CsShoot(warrior.roleid, new ShootHit(BeanConverter.toBean(from), BeanConverter.toDirBean(dir), targets), specialAtkType));
    }

    public override void MultiShoot(System.Collections.Generic.List<ShootHit> shoots) {
        RoomServer.Instance.Send(new CsMultiShoot(this.warrior.roleid, shoots));
    }

    public override void ChangeWeapon (int roleid, int weaponpos) {
        // The third argument is fixed at -1, whereas the offline path looks up the reserve ammo
        // for that slot.
        RoomServer.Instance.Send(new WeaponChange(roleid, weaponpos, -1));
    }

    public override void ThrowGrenade(Vector3 from, Vector3 speed, int grenadeid) {
        RoomServer.Instance.Send(new CsGrenadeThrow(this.warrior.roleid, BeanConverter.toBean(from), BeanConverter.toBean(speed), grenadeid));
    }
	
	public override void ExplodeGrenade(Vector3 from, int grenadeid, int serial) {
		RoomServer.Instance.Send(new CsGrenadeExplode(this.warrior.roleid, BeanConverter.toBean(from), grenadeid, serial));
	}

    public override void FillBullet() {
        RoomServer.Instance.Send(new CsFillBullet(this.warrior.roleid));
    }
	
	public override void FillBulletStop(int times) {
		RoomServer.Instance.Send(new CsFillBulletStop(this.warrior.roleid, times));
	}
	
    public override void Action(int action) {
        RoomServer.Instance.Send(new CsAction(this.warrior.roleid, action));
    }

    public override void Jump(Vector3 from, Vector3 speed) {
        RoomServer.Instance.Send(new CsJump(this.warrior.roleid, BeanConverter.toBean(from), BeanConverter.toBean(speed)));
    }
	
	public override void Fall(float velocityY) {
		RoomServer.Instance.Send(new CsFall(this.warrior.roleid, velocityY));
	}

	/// <summary>
	/// Only the plain Skill command is sent from here; SkillReady and SkillFire keep the base
	/// no-op.
	/// </summary>
	public override void Skill (int skillid){
		RoomServer.Instance.Send(new CsBioUseSkill(this.warrior.roleid, skillid));
	}
}
