/*
 * Base class for per-warrior behaviour components. Init links the sibling Warrior to this
 * component and routes the Warrior's death and hurt events into OnKilled and OnHurt. The virtual
 * no-op actions (shooting, grenades, reloads, jumps, skills, falls) let each subclass override
 * only the commands it handles. Init must run before events arrive, and OnDestroy removes the
 * subscriptions.
 */
using System;
using UnityEngine;
using client;
using client.data;
using com.syvanex.gclient;
using System.Collections.Generic;

public abstract class BaseBehaviour : MonoBehaviour {
	private bool initialized = false;

	public virtual void Init() {
	    // Guards against a second call, which would add the handlers again and run OnKilled and
	    // OnHurt twice per event.
	    if(this.initialized) {
	        return;
	    }
        this.initialized = true;
        Warrior warrior = base.GetComponent<Warrior>();
        warrior.behaviour = this;
		warrior.DeadEvent += OnKilled;
		warrior.HurtEvent += OnHurt;
    }
	
	public virtual void EnableComponents(bool enable) {}
    public virtual void Shoot(Vector3 from, Vector3 dir, List<TargetHit> targets, int specialAtkType = 0) {}
    public virtual void MultiShoot(List<ShootHit> shoots) {}
    public virtual void ChangeWeapon(int roleid, int weaponpos) {}
    public virtual void ThrowGrenade(Vector3 from, Vector3 speed, int grenadeid) {}
    public virtual void ExplodeGrenade(Vector3 from, int grenadeid, int serial) {}
    public virtual void FillBullet() {}
	public virtual void FillBulletStop(int times) {}
    public virtual void Action(int action) {}
    public virtual void Jump(Vector3 from, Vector3 speed) {}
	public virtual void Skill(int skillid) {}
	public virtual void SkillReady (int skillid, Vector3 from, Vector3 dir){}
	public virtual void SkillFire(int skillid, Vector3 from, Vector3 dir, List<int> targetid, Vector3 dest) {}
	public virtual void Fall(float velocityY) {}
	
	// 以下事件响应
	public virtual void OnKilled(int attacker, int killtype) {}
	public virtual void OnHurt(int attacker, Vector3 dir, TargetDamage damage) {}
	public virtual void OnRelive() {}

	public virtual void OnDestroy() {
		Warrior warrior = base.GetComponent<Warrior>();
		// The Warrior may already be missing during teardown, and then unsubscribing is skipped.
		if(warrior != null) {
			warrior.DeadEvent -= OnKilled;
			warrior.HurtEvent -= OnHurt;
		}
	}
}
