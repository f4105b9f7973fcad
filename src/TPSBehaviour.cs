/*
 * Third-person handling for a warrior. Awake caches the animation, navigation, position sync,
 * locomotion and LOD components, and Start subscribes to the warrior's move changes to drive the
 * idle, walk and run animations. A hurt event picks a hit animation. A death runs a coroutine that
 * can play a hit animation first. The ShootAt family of methods forwards received attack data to
 * the current weapon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using client;
using client.data;
using com.syvanex.gclient;

public abstract class TPSBehaviour : BaseBehaviour {
	protected AnimationAct animationAct;
	protected Ray curAimeRay;
	protected Warrior warrior;

	protected NavMeshAgent navMeshAgent;
	protected PosSyncClient posSyncherClient;
	protected Locomation locomation;
	protected Lod lod;
	
	public virtual void Awake() {
		this.warrior = base.GetComponent<Warrior>();
		this.animationAct = base.GetComponent<AnimationAct>();
		this.navMeshAgent = base.GetComponent<NavMeshAgent>();
		this.posSyncherClient = base.GetComponent<PosSyncClient>();
		this.locomation = base.GetComponent<Locomation>();
		this.lod = base.GetComponent<Lod>();
	}
	
	public void Start() {
		curAimeRay = new Ray(Vector3.zero, Vector3.forward);
		warrior.MoveChangeEvent += OnMoveChanged;
	}
	
	// 事件响应
	private void OnMoveChanged(EAction action) {
		// Any action other than Walk or Run, Idle included, enters idle; each case is skipped when
		// there is no AnimationAct.
		switch(action) {
		case EAction.Idle:
			if(this.animationAct != null) {
				animationAct.EnterIdle();
			}
			break;
		case EAction.Walk:
			if(this.animationAct != null) {
				animationAct.EnterWalk();
			}
			break;
		case EAction.Run:
			if(this.animationAct != null) {
				animationAct.EnterRun();
			}
			break;
		default:
			if(this.animationAct != null) {
				animationAct.EnterIdle();
			}
			break;
		}
	}
	
	public override void OnHurt(int attacker, Vector3 dir, TargetDamage damage) {
		if(warrior.isZombie) {
			// For zombies, the hit side comes from the dot product of dir with the forward-left
			// diagonal (forward minus right): a positive result picks HitBR, otherwise HitFL. For
			// example, dir equal to forward gives 1, so HitBR plays.
			if(Vector3.Dot(dir, -warrior.trans.right+warrior.trans.forward) > 0 ) {
				this.animationAct.HitBR();
			} else {
				this.animationAct.HitFL();
			}
		} else {
			this.animationAct.Hit();
		}
	}
	
	public override void OnKilled(int attacker, int killtype) {
		StartCoroutine(DeadTask(attacker, killtype));
	}
	
	IEnumerator DeadTask(int attacker, int killtype) {
		// When HitBeforeDie is set, the hit animation plays for 0.25 s before the death sequence
		// starts.
		if(this.warrior.HitBeforeDie) {
			this.animationAct.Hit();
			yield return new WaitForSeconds(0.25f);
		}
		warrior.PlayDieAudio();
		KilledTask(attacker, killtype);
		warrior.Die();
	}
	
	public override void Action(int action) {
		if(this.animationAct == null) {
			return;
		}
		switch(action) {
		// A value of 3 calls CrouchUp and 2 calls CrouchDown; any other value is ignored.
		case 3:
			this.animationAct.CrouchUp(-1);
			break;
		case 2:
			this.animationAct.CrouchDown(-1);
			break;
		}
	}

	public void ShootAt(ShootDamage shoot) {
		this.Attack(shoot);
	}
	
	public void MultiShootAt(List<ShootDamage> shoots) {
		this.Attack(shoots);
	}
	
	public void ThrowGrenadeAt(ScGrenadeThrow grenade) {
		this.Attack(grenade);
	}
	
	public void ExplodeGrenadeAt(ScGrenadeExplode grenade) {
		this.Attack(grenade);
	}
	
	private void Attack(object data) {
        AWeapon weapon = warrior.weapon;
        if(weapon != null) {
            weapon.Attack(data);
        }
    }
	
	private void KilledTask(int attacker, int killtype) {
		this.EnableComponents(false);
		// Kill type 4 skips the DeadAnimation, but components are disabled for every kill type.
		if(killtype != 4) {
			DeadAnimation deadAnimation = base.GetComponent<DeadAnimation>();
			if(deadAnimation != null) {
				deadAnimation.Play(attacker, killtype);
			}
		}
	}
}
