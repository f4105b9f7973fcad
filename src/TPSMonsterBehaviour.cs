/*
 * Third-person behaviour for monsters. Attacks and skills are reported to the room server only
 * while online, and skills are further limited to native or actively skilling monsters.
 * EnableComponents switches AI, navigation and position sync together, and position sync stays on
 * only for native monsters while online. Hurt and death add linked effects and audio, and a native
 * monster's death is also reported through PVEGuard. While enabled, the monster listens for
 * warriors appearing and chases the one that matches its PlayerData attackaim.
 */
using System;
using UnityEngine;
using client;
using com.syvanex.gclient;
using client.data;

public class TPSMonsterBehaviour : TPSBehaviour {

    protected NavMeshObstacle navMeshObstacle;
	
	protected ALinkedEffects effects;

    public SyncMonsterPosToServer syncMonsterPosToServer { get; private set; }

    public MonsterState monsterState { get; private set; }

    public override void Awake() {
        base.Awake();
        this.syncMonsterPosToServer = base.GetComponent<SyncMonsterPosToServer>();
        this.monsterState = base.GetComponent<MonsterState>();
        this.navMeshObstacle = base.GetComponent<NavMeshObstacle>();
        // The obstacle starts off, and EnableComponents only ever turns it off.
        this.navMeshObstacle.enabled = false;
		this.effects = base.GetComponent<ALinkedEffects>();
		this.navMeshAgent.acceleration = 20f;
    }
	
	public override void Shoot(Vector3 from, Vector3 dir, System.Collections.Generic.List<TargetHit> targets, int specialAtkType = 0) {
		// Observers send nothing, and nothing is sent while offline either.
		if(DataPool.IsObserver) {
			return;
		}
		if(Status.online) {
			var targetids = new System.Collections.Generic.List<int>();
			foreach(TargetHit target in targets) {
				targetids.Add(target.targetid);
			}
			// Only target ids are sent, dir is converted to a rotation as Euler angles, and the
			// skill argument is -1.
			RoomServer.Instance.Send(new CsMonsterAttack(warrior.roleid, BeanConverter.toBean(from), BeanConverter.toBean(Quaternion.Euler(dir)), targetids, Consts.Vec3ZeroBean, DataPool.ApplyAttackIndex(warrior.roleid), -1));
		}
    }
	
	public override void SkillReady(int skillid, Vector3 from, Vector3 dir) {
		// Because && binds tighter than ||, this returns when offline, or when the monster is
		// neither native nor ActiveSkilling.
		if(!Status.online || !ClientManager.IsNativeMonster(warrior.roleid) && !monsterState.ActiveSkilling) {
			return;
		}
		// -5 is sent when there is no PlayerData for the roleid.
		int attackAim = -5;
		PlayerData pd = DataPool.GetPlayerData(warrior.roleid);
		if(pd != null) {
			attackAim = pd.attackaim;
		}
		RoomServer.Instance.Send(new MonsterSkillStart(warrior.roleid, BeanConverter.toBean(from), BeanConverter.toBean(Quaternion.Euler(dir)), attackAim, skillid));
	}
	
	public override void SkillFire(int skillid, Vector3 from, Vector3 dir,
			System.Collections.Generic.List<int> targetids, Vector3 dest) {
		if(!Status.online || !ClientManager.IsNativeMonster(warrior.roleid) && !monsterState.ActiveSkilling) {
			return;
		}
		RoomServer.Instance.Send(new CsMonsterAttack(warrior.roleid, BeanConverter.toBean(from), BeanConverter.toBean(Quaternion.Euler(dir)), targetids, BeanConverter.toBean(dest), -1, skillid));
	}

    public override void EnableComponents(bool enable) {
		this.warrior.enabled = enable;
		// Stop is called only when the agent is on and is being disabled.
		if(this.navMeshAgent.enabled && !enable) {
			this.navMeshAgent.Stop();
		}
		this.navMeshAgent.enabled = enable;
        this.monsterState.enabled = enable;
        this.syncMonsterPosToServer.enabled = enable && Status.online && ClientManager.IsNativeMonster(warrior.roleid);
        if(!enable) {
            this.navMeshObstacle.enabled = false;
        }
		if(this.locomation != null) {
			if(enable) {
				this.locomation.enabled = true;
				// Re-enabling also resets the locomotion state.
				this.locomation.Reset();
			} else {
				this.locomation.enabled = false;
			}
		}
		if(this.lod != null) {
			this.lod.enabled = enable;
		}
    }

    public override void OnHurt(int attacker, Vector3 dir, TargetDamage damage) {
        base.OnHurt(attacker, dir, damage);
        this.Show(ALinkedEffects.Type.Hit);
        AudioTools.PlayAudio(this.monsterState.HitAudioId, warrior.trans.position, 0.85f);
    }

	public override void OnKilled(int attacker, int killtype) {
		if(ClientManager.IsNativeMonster(warrior.roleid)) {
			// This is reported before the base death handling disables the components.
			PVEGuard.Send(warrior,this.monsterState,this.monsterState.target, ClientManager.GetPlayer(attacker));
		}
		base.OnKilled(attacker, killtype);
		this.Show(ALinkedEffects.Type.Dead);
	}
    
    public void Show(ALinkedEffects.Type type) {
        if(this.effects != null) {
            this.effects.Show(type, true, this.monsterState.actor_scale, ALinkedEffects.Type.None);
        }
    }
	
	protected void OnEnable() {
        ClientManager.Appear += OnTargetAppear;
	}
	
	protected void OnDisable() {
        ClientManager.Appear -= OnTargetAppear;
	}
	
	private void OnTargetAppear(Warrior target) {
		if(this.warrior == null) {
			return;
		}
		PlayerData pd = DataPool.GetPlayerData(warrior.roleid);
		// Only a target whose roleid matches attackaim is chased.
		if(pd != null && pd.attackaim == target.roleid) {
			this.monsterState.Chase(target, target.trans.position);
		}
	}
}
