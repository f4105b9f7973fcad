/*
 * First-person handling for a warrior. Awake caches the input, position sync, rotation and
 * obstacle components, and EnableComponents switches them all on or off together. Death switches
 * that set off, and revival switches it back on. On death, with DataPool.IsHeroHider a cached
 * death effect is spawned and the main camera is enabled; otherwise the DeadAnimation plays. After
 * that the Warrior dies and the main camera's field of view is set to 45.
 */
using UnityEngine;
using client;
using client.data;
using com.syvanex.gclient;

public abstract class FPSBehaviour : BaseBehaviour {
	
	protected Warrior warrior;
	protected AWeapon weapon;
    protected DeadAnimation deadAnimation;
    protected NavMeshObstacle obstacle;
    private TouchMover touchMover;
    private PosSyncherServer synchServer;
    private TouchRotator rotator;
	
	public Warrior AutoAim {get; protected set;}

	public void WeaponSwitched(AWeapon newWeapon) {
		this.weapon = newWeapon;
	}
	
	public void Awake() {
		this.warrior = base.GetComponent<Warrior>();
		this.deadAnimation = base.GetComponent<DeadAnimation>();
        this.obstacle = base.GetComponent<NavMeshObstacle>();
        this.touchMover = base.GetComponent<TouchMover>();
        this.synchServer = base.GetComponent<PosSyncherServer>();
        this.rotator = base.GetComponentInChildren<TouchRotator>();
	}

	private void KilledTask(int attacker, int killtype) {
        this.EnableComponents(false);
        if(DataPool.IsHeroHider) {
			Level.Instance.AddCacheEffect(this.warrior.trans.position, Vector3.zero, warrior.seekProp.deathEffect, 0f);
			Level.Instance.EnableMainCamera();
        } else if(this.deadAnimation != null) {
            this.deadAnimation.Play(attacker, killtype);
        }
	}

    public override void EnableComponents(bool enable) {
        this.touchMover.enabled = enable;
        // 不在线的情况下enable = true不应该起作用
        this.synchServer.enabled = enable && Status.online;
        this.rotator.enabled = enable;
        if(!enable) {
            // Clearing the weapon on disable means a revived warrior has no weapon here until
            // WeaponSwitched sets one again.
            this.weapon = null;
        }
        if(this.obstacle != null) {
            this.obstacle.enabled = enable;
        }
    }

	public override void OnHurt(int attacker, Vector3 dir, TargetDamage damage) {
    }

	public override void OnKilled(int attacker, int killtype) {
        // Controls are disabled and the death visuals start before Warrior.Die() runs.
        this.warrior.PlayDieAudio();
        this.KilledTask(attacker, killtype);
        this.warrior.Die();

		if(Camera.main != null) {
			Camera.main.fieldOfView = 45f;
		}
	}

	public override void OnRelive() {
		if(Camera.main != null) {
			Camera.main.fieldOfView = 45f;
			Camera.main.GetComponent<TouchRotator>().ResetRotation();
		}
		if(this.deadAnimation != null) {
			this.deadAnimation.Stop();
		}
        // Components are re-enabled last, after the camera is reset and the dead animation is
        // stopped.
        this.EnableComponents(true);
    }
}
