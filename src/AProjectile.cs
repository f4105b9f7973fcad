/*
 * Base for thrown and launched projectiles. `Trigger` arms a fuse timer, and `FixedUpdate`
 * explodes once it expires. `Explode` reports to the owner when appropriate, then `Present` plays
 * audio and effects and calls `Dispose`. `CreateProjectile` builds, arms and launches one from
 * item data.
 */
using System.Collections;
using UnityEngine;

public abstract class AProjectile : AObject
{
	[HideInInspector]
	public Warrior owner;

	[HideInInspector]
	public int serial = -1;
	[HideInInspector]
	public int skillid = -1;
	
	/// <summary>
	/// Non-user owners get this much extra fuse; with blastTime 2 that is 2s for the user and 7s
	/// for others.
	/// </summary>
	private const float offDelay = 5f;
	protected bool triggered = false;
	private float triggerTime = float.MaxValue;

    protected float flexibility = 1;
	protected float blastTime = 2f;
    protected float impactRange = 8f;
    protected float impactTime = 1f;
	protected float falloff = 0.5f;
    
	protected int blastEffect = 1;
	protected int trailEffect = -1;
	protected int blindTime;
	
	protected int takeinID;
	protected int blastID;
	protected AudioArg takeinAudio;
	protected AudioArg blastAudio;

    public Transform cachedTrans { get; private set; }

    public void Start()
    {
        cachedTrans = transform;
    }

	public virtual void FixedUpdate()
	{
		if (IsTimeOut) 
		{
			// Clearing `triggered` first makes the timeout fire once.
			triggered = false;
			Explode(owner.roleid, transform.position);
		}
	}

	public virtual void Explode(int roleid, Vector3 pos)
	{
		bool local = client.DataPool.IsRelated(roleid);
		// The owner is told only for a related role with a serial, and only while `cachedTrans`
		// shows the projectile is not yet disposed.
		if (local && serial != -1 && cachedTrans != null) 
		{
			owner.ExplodeGrenade(pos, id, serial);
		}
		
		Present(pos);
	}

	public virtual void Configure(int id)
	{
		this.id = id;
		takeinAudio = AudioTools.FromAudio(takeinID);
		blastAudio = AudioTools.FromAudio(blastID);
    }

	public virtual void Prepare() 
	{
		
	}

	public virtual void Trigger()
	{
		triggered = true;
		triggerTime = Time.time + blastTime + (isUser ? 0f : offDelay);
	}

	protected bool isUser
	{
		get { return null != owner && owner.isUser; }
	}
	
	protected bool IsTimeOut
	{
		get { return triggered && Time.time >= triggerTime; }
	}

	protected virtual void Present(Vector3 pos)
	{
		// `cachedTrans` is set in `Start` and cleared by `Dispose`, so presentation happens at
		// most once after `Start`.
		if (cachedTrans != null) 
		{
            Level.Instance.PlayAudio(blastAudio, pos, 1f, true);
			if (null != gameObject && gameObject.activeInHierarchy) 
			{
				PresentEffects(pos);
			}
			Dispose();
		}
    }

	/// <summary>
	/// Stops coroutines, disarms the fuse, clears `cachedTrans` so `Explode` and `Present` stop
	/// acting, and removes the projectile from `ProjectileLogger`.
	/// </summary>
	public virtual void Dispose()
	{
		StopAllCoroutines();
		triggered = false;
		cachedTrans = null;
        ProjectileLogger.Remove(this);
	}

	protected void PresentEffects(Vector3 pos)
	{
		string effectResource = EffectConfigs.Instance.GetFightEffect(blastEffect);
		GameObject fx = ACache.GetPrototype(effectResource);
		if (fx != null) 
		{
			Instantiate(fx, pos, Quaternion.identity);
		}
    }

	/// <summary>
	/// Runs the prefab load on Level's coroutine host. It faces the model along `speed` turned -90°
	/// about Y, then configures and registers it, enables physics with that velocity, starts the
	/// fuse, and optionally plays the fire sound at `pos`.
	/// </summary>
	public static IEnumerator CreateProjectile(com.syvanex.data.Item ammo, Vector3 pos, Vector3 speed, Warrior creator, int serial = -1, bool playAudio = true)
	{
		AssetLoader loader = Level.Instance.AssetLoader;
        yield return Level.Instance.StartCoroutine(loader.LoadGunPrefab(ammo.resource, ammo.tex));
		
		GameObject prototype = AssetLoader.GetTpsGunPrefab(ammo.resource);
		
		GameObject cachedGrenade = (GameObject)Instantiate(prototype);
		GunMaterialHolder matHolder = AssetLoader.GetTpsMaterialHolder(ammo.resource, ammo.tex);
		if (matHolder != null) 
		{
			matHolder.Apply(cachedGrenade);
		}
		
		Transform grenadeTrans = cachedGrenade.transform;
		grenadeTrans.position = pos;
		grenadeTrans.rotation = Quaternion.Euler(Vector3.up * -90) * Quaternion.LookRotation(speed);
		
		AProjectile projectile = cachedGrenade.GetComponent<AProjectile>();
		projectile.owner = creator;
		projectile.Configure(ammo.id);
		projectile.serial = serial;
        
        ProjectileLogger.Push(projectile, creator.isUser);
        NGUITools.SetLayer(cachedGrenade, 17);

		Rigidbody grenadeRigidBody = cachedGrenade.rigidbody;
		grenadeRigidBody.isKinematic = false;
		grenadeRigidBody.velocity = speed;
		projectile.Trigger ();
		
		if (playAudio) 
		{
			AGunAudio launchAudio = AGunAudio.GetGunAudio (ammo.id);
            Level.Instance.PlayAudio(launchAudio.FireAudio, pos, 1f, true);
		}
	}
}
