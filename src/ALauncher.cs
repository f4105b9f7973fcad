/*
 * Drives a launcher weapon that can act as a hand grenade or as a launcher that fires a shell. The
 * `grenader` flag picks the mode. Taking the weapon in starts an asynchronous load that parents a
 * projectile model to a feed bone, and `LoadProjectile` fills `cachedGrenade` and `projectile`
 * from that model. Firing runs in order: prepare, then `warrior.ThrowGrenade`, then a wait of
 * `launchTime`, then `Launch`. `Launch` hands the model to physics, and `Prepare(false)` then
 * clears both references. Afterwards the weapon either reloads itself or switches back to the
 * previous weapon. Counters such as `retractIndex` let a newer coroutine cancel an older one.
 */
using UnityEngine;
using System.Collections;

public class ALauncher : AWeapon
{
	/// <summary>
	/// Grenade mode scales the take, prepare-wait and fire times by this value; a takeTime of 1s
	/// becomes 0.75s. Launcher mode uses 1.
	/// </summary>
	private const float Rate = 0.75f;
	/// <summary>
	/// Degrees that `ShakeCamera` subtracts from the camera's X angle for one frame.
	/// </summary>
	private const float CameraJumpY = 2f;
	/// <summary>
	/// Seconds that `ShakeRecover` takes to blend the camera back.
	/// </summary>
	private const float RecoveryTime = 0.12f;
	
	public float shootFreq;
	public float launchTime;
	public float launchSpeed;
	public float boostY;
    public Transform feedTrans;

	/// <summary>
	/// Delay before re-running `TakeIn` in infinite mode.
	/// </summary>
	protected float fillTime;
	protected float rate = 1f;
	/// <summary>
	/// Extra pause after the fire animation, applied only when positive.
	/// </summary>
	protected float fireIdle;

	private AGunAudio launchAudio;
	private GameObject cachedGrenade;
	private AProjectile projectile;
	/// <summary>
	/// Set in `Synch` by `Judger.IsGrenader`. It chooses spread, launch position and velocity, load
	/// orientation, and audio versus recoil effects.
	/// </summary>
	private bool grenader = true;
	private com.syvanex.data.Launcher launcher;
	/// <summary>
	/// Each `LoadProjectile` call bumps this value, and a load whose token is stale is discarded.
	/// </summary>
	private int projectileIndex = 1;
	/// <summary>
	/// Taken from grenade data in `SetAmmo`; it keeps its old value when the ammo has no grenade
	/// entry.
	/// </summary>
	private float speedDown;

    public override float SpeedDown { get { return speedDown; } }

    public override float DistributionMin
    {
        get
        {
            // In launcher mode the spread is fixed at 50 to 100.
            return grenader ? base.DistributionMin : 50f;
        }
    }

    public override float DistributionMax
    {
        get
        {
            return grenader ? base.DistributionMax : 100f;
        }
    }

    public override float DistributionPlus
    {
        get
        {
            // In launcher mode, movement adds spread: 60 when jumping, 40 when running, 20 when
            // walking. Jumping is tested first, so jumping while running gives 60.
            if (grenader)
                return base.DistributionPlus;
            if (warrior.jumping)
                return 60f;
            if (warrior.action == EAction.Run)
                return 40f;
            if (warrior.action == EAction.Walk)
                return 20f;
            return base.DistributionPlus;
        }
    }

    public override float ShootFreq
    {
        get
        {
            return shootFreq;
        }
    }

	protected override void Synch(int id)
	{
		base.Synch(id);
		launcher = GameData.instance.GetLauncher(id);
		actType = launcher.actType;
		shootType = 5;
		shootFreq = launcher.shootFreq;
		launchTime = launcher.launchTime;
		launchSpeed = launcher.launchSpeed;
		fillTime = launcher.fillTime;
		boostY = launcher.boostY;
		fireIdle = launcher.fireIdle;
		launchAudio = AGunAudio.GetGunAudio(id);
		grenader = Judger.IsGrenader(id);
		// `rate` is set last, from the freshly computed `grenader`.
		rate = grenader ? Rate : 1f;
	}

	protected override void SetAmmo(int idammo, int reserve = -1, int inClip = -1)
	{
		base.SetAmmo(idammo, reserve, inClip);
		com.syvanex.data.Grenade grenade = GameData.instance.GetGrenade(idammo);
		if (grenade != null)
		{
			speedDown = grenade.speedDown;
		}
	}

	protected override IEnumerator TakeIn()
	{
  		TakeIning = true;
        // The model starts loading before the take animation, so the two run side by side.
        Feed();

		// If either pre-fire or prepare-pre-start is set, the take animation and its wait are
		// skipped.
		bool ignoreTake = client.data.UserData.LaunchPreFired || client.data.UserData.PreparePreStart;
		if (!ignoreTake)
		{
			float time = this.takeTime * rate;
			WeaponAnimator.TakeIn(time);
			PlayAudio(launchAudio.TakeAudio, true);
			yield return new WaitForSeconds(time);
		}

		if (warrior.isUser)
		{
			// For the user, this waits one physics step at a time until `LoadProjectile` has
			// created the model, because firing and preparing need it.
			while (cachedGrenade == null) {
                yield return new WaitForFixedUpdate();
			}

			// A pending pre-fire wins over a pending prepare. The prepare flag is cleared here
			// once used; `FireTask` clears the pre-fire flag after launching.
			if (client.data.UserData.LaunchPreFired)
			{
				StartCoroutine(FireTask());
			}
			else if (client.data.UserData.PreparePreStart)
			{
				Prepare(true);
				client.data.UserData.PreparePreStart = false;
			}
		}
  		TakeIning = false;
	}

    public override IEnumerator FireTask()
    {
		Firing = true;
		// If the weapon is not prepared yet, it prepares first and waits for the Wait animation
		// scaled by `rate`.
		if (!PrepareEnabled) {
			Prepare(true);
			yield return new WaitForSeconds(waitTime * rate);
		}
		
		// If the load has not finished, or `Prepare(false)` has dropped the references, nothing is
		// thrown and only `Firing` is reset.
		if (cachedGrenade != null && projectile != null) {
			projectile.serial = serial;
			// The second argument is true when no server throw message supplied a serial.
			ProjectileLogger.Push(projectile, projectile.serial == -1);
			
			// Position and velocity are read here for the throw report and read again inside
			// `Launch` after the delay.
			warrior.ThrowGrenade(LaunchPos, LaunchSpeed, ammoid);
			float fireRealTime = fireTime * rate;
			WeaponAnimator.Fire(WrapMode.ClampForever, fireRealTime);

			// Ammo is reported before the delay; the result decides whether `Retrieve` refreshes
			// the shortcuts again.
			bool reduced = AmmoReduced();

			float time = Time.time;
			yield return new WaitForSeconds(launchTime * rate);

			Launch();
			// This is the rest of the fire animation after the launch delay. For example,
			// fireRealTime 0.6 with a 0.4s delay leaves about 0.2s more.
			float surplus = fireRealTime + time - Time.time;
			if (surplus >= 0)
				yield return new WaitForSeconds(surplus);

			if (fireIdle > 0)
				yield return new WaitForSeconds(fireIdle);

            if (warrior.alive)
            {
                client.data.UserData.LaunchPreFired = false;
                // Infinite mode reloads in place after `fillTime`. Otherwise the weapon switches
                // back, and `Retrieve` forces a refresh only when `AmmoReduced` did not already do
                // one.
                if (IsInfinite)
                {
                    yield return new WaitForSeconds(fillTime);
                    StartCoroutine(TakeIn());
                }
                else
                {
                    Retrieve(!reduced);
                }
            }
		}
		Firing = false;
    }

    protected override IEnumerator OneShot()
	{
		yield return StartCoroutine(FireTask());
	}
	
	public override bool HasPrepare
	{
		get { return true; }	
	}

    private int retractIndex = 0;
    private int jumpRecoverIndex = 0;
    private Transform cameraTransform;
	/// <summary>
	/// Acts only when the state actually changes. Enabling while alive plays the prepare animation
	/// and lets the projectile prepare. Disabling, or enabling while dead, drops both model
	/// references, so a later fire or launch does nothing until the next load.
	/// </summary>
	public override void Prepare(bool enable, bool acc = false)
	{
		if (PrepareEnabled != enable) {
			PrepareEnabled = enable;
            operating = enable;
			if (enable && warrior.alive) {
				WeaponAnimator.Prepare(waitTime * rate);
				if (projectile != null)
				{
					projectile.Prepare();
				}
			} else {
				projectile = null;
				cachedGrenade = null;
			}
		}
	}

    private Transform arsenalTransform;
    private Transform cachedCameraTrans;
    public const float retract = 0.1f;
    public const float retractMax = 0.2f;
    public const float retractSpeed = 1f;
    /// <summary>
    /// Moves the parent arsenal transform back along Z at `retractSpeed`, pauses 0.1s, then eases
    /// it forward at 0.5 per second until Z reaches 0, and finally snaps it to zero.
    /// </summary>
    IEnumerator RetractTask()
    {
        if(arsenalTransform == null)
            arsenalTransform = transform.parent;

        // A newer call increments `retractIndex`, which stops the loops of older calls and keeps
        // them from snapping.
        int tmpRetractIndex = ++retractIndex;
        Vector3 localPosition = arsenalTransform.localPosition;
        float tmpRetract = retract;

        float minRetract = localPosition.z - retract;
        if (minRetract < -retractMax)
            tmpRetract = localPosition.z - retractMax;

        // From Z = 0, minRetract is -0.1, which is within -retractMax. tmpRetract stays 0.1, so it
        // moves back for 0.1/1 = 0.1s.
        float surplus = tmpRetract / retractSpeed;
        while (tmpRetractIndex == retractIndex && surplus > 0f)
        {
            surplus -= Time.deltaTime;
            localPosition = arsenalTransform.localPosition;
            arsenalTransform.localPosition = new Vector3(localPosition.x, localPosition.y, localPosition.z - retractSpeed * Time.deltaTime);
            yield return null;
        }
        localPosition = arsenalTransform.localPosition;

        yield return new WaitForSeconds(0.1f);
        while (tmpRetractIndex == retractIndex && localPosition.z < 0)
        {
            localPosition = arsenalTransform.localPosition;
            float zvalue = localPosition.z + 0.5f * Time.deltaTime;
            // The loop stops before it would reach or pass zero; the final snap then sets the
            // exact position.
            if (zvalue >= 0)
                break;
            arsenalTransform.localPosition = new Vector3(localPosition.x, localPosition.y, zvalue);
            yield return null;
        }

        yield return null;
        if (tmpRetractIndex == retractIndex)
            arsenalTransform.localPosition = Vector3.zero;
    }

	public const float retractKeep = 0.1f;
    public const float retractRecover = 0.5f;

    /// <summary>
    /// Loads the model for the current `ammoid`; when there is no item, no load starts.
    /// </summary>
    private void Feed()
	{
		com.syvanex.data.Item item = GameData.instance.getItem(ammoid);
		if (item != null)
        {
            StartCoroutine(LoadProjectile(item.resource, item.tex));
		}
	}

    /// <summary>
    /// Detaches the loaded model from the feed bone, turns physics on with the current launch
    /// velocity and position, and starts its fuse. It ends with `Prepare(false)`, so every shot
    /// needs a fresh load.
    /// </summary>
    private void Launch()
    {
		if (cachedGrenade != null && projectile != null) {
            if (warrior.isUser)
                NGUITools.SetLayer(cachedGrenade, 17);
            
			cachedGrenade.transform.parent = null;
			Rigidbody body = cachedGrenade.rigidbody;
			body.isKinematic = false;
            body.velocity = LaunchSpeed;
			body.transform.position = LaunchPos;

			projectile.Trigger();
            // Grenade mode plays the grenade sound. Launcher mode gives the user a recoil retract
            // and a camera kick.
            if (grenader)
            {
                client.AudioEffects.AudioExtra(warrior.Property, "Grenade", warrior.gameObject);
            }
            else
            {
                if(warrior.isUser)
                {
                    StartCoroutine(RetractTask());
                    StartCoroutine(ShakeCamera());
                }
            }
			PlayAudio(launchAudio.FireAudio, false);
			Prepare(false);
		}
    }

    /// <summary>
    /// Pitches the camera up by `CameraJumpY` for one frame, then starts the recovery toward the
    /// angles it recorded.
    /// </summary>
    IEnumerator ShakeCamera()
    {
        if(cameraTransform == null)
            cameraTransform = Camera.main.transform;
        
        Vector3 angles = cameraTransform.localEulerAngles;
        cameraTransform.localEulerAngles = angles + new Vector3(-CameraJumpY, 0f);
        yield return 0;
        StartCoroutine(ShakeRecover(angles));
    }

    /// <summary>
    /// Blends from the current normalized angles back to `angles` over `RecoveryTime`; at 0.06s the
    /// blend is halfway. A newer call bumps `jumpRecoverIndex`, which stops an older one. Finishing
    /// resets the index to 0 and sets the exact angles.
    /// </summary>
    IEnumerator ShakeRecover(Vector3 angles)
    {
        if (cameraTransform == null)
            cameraTransform = Camera.main.transform;

        int tmpIndex = ++jumpRecoverIndex;
        float time = Time.time;
        Vector3 localAngles = Util.Normlize(cameraTransform.localEulerAngles);
        while (tmpIndex == jumpRecoverIndex && !cameraTransform.localEulerAngles.Equals(angles))
        {
            float lerp = (Time.time - time)/RecoveryTime;
            if (lerp >= 1)
            {
                jumpRecoverIndex = 0;
                cameraTransform.localEulerAngles = angles;
                yield break;
            }
            cameraTransform.localEulerAngles = Vector3.Lerp(localAngles, angles, lerp);
            yield return 0;
        }
    }

    /// <summary>
    /// Switches to the weapon stored as previous, by its slot position. For the user it also
    /// applies that weapon in user data and, when forced, refreshes the grenade shortcuts.
    /// </summary>
    private void Retrieve(bool force)
    {
        int lastid = client.data.UserData.PreviousWeaponId;
        int pos = Judger.GetWeaponPos(lastid);
        warrior.ChangeWeapon(pos);

        if (warrior.isUser)
        {
            client.data.UserData.ApplyWeapon(lastid);
            if(force)
                ShortcutRefresh();
        }
    }

    /// <summary>
    /// Outside infinite mode, reports an ammo change and refreshes the shortcuts, then returns
    /// true.
    /// </summary>
    private bool AmmoReduced()
    {
        if (!IsInfinite)
        {
            client.DataPool.AmmoChanged(warrior.roleid, 0, 0);
            ShortcutRefresh();
            return true;
        }
        return false;
    }

    private void ShortcutRefresh()
    {
        if (warrior.isUser && Operations.Instance != null)
            Operations.Instance.RefreshGrenades();
    }

	/// <summary>
	/// Decides between reloading in place after firing and switching weapons.
	/// </summary>
	private bool IsInfinite
	{
		get { return 3 == client.DataPool.EquipLimit; }
	}

    /// <summary>
    /// After the asynchronous prefab load, the work continues only if no newer load began in the
    /// meantime. The model is instantiated and given its material, then parented at zero offset to
    /// `feedTrans` or to the weapon bone. It is rotated 90° about Z for grenades and 180° about Y
    /// otherwise. For the user it is also scaled by `missileScale`.
    /// </summary>
    private IEnumerator LoadProjectile(string pName, int tex)
    {
        int tmpIndex = ++projectileIndex;

        AssetLoader loader = Level.Instance.AssetLoader;
        yield return StartCoroutine(loader.LoadGunPrefab(pName, tex));
        
		if(tmpIndex != projectileIndex)
			yield break;
		
		GameObject prototype = AssetLoader.GetTpsGunPrefab(pName);

		// `cachedGrenade` is set before `projectile`, and `TakeIn` waits only on `cachedGrenade`.
		cachedGrenade = (GameObject)Instantiate(prototype);
		GunMaterialHolder matHolder = AssetLoader.GetTpsMaterialHolder(pName, tex);
		if (matHolder != null) 
		{
			matHolder.Apply(cachedGrenade);
		}
		warrior.arsenal.OnGrenadeAttached(cachedGrenade);
		Transform grenadeTrans = cachedGrenade.transform;
        Transform loadTrans = feedTrans != null ? feedTrans : warrior.arsenal.BoneWeapon;
        grenadeTrans.position = loadTrans.position;
        grenadeTrans.parent = loadTrans;
        grenadeTrans.localPosition = Vector3.zero;
        grenadeTrans.localScale = Vector3.one;
        grenadeTrans.localRotation = grenader ? Quaternion.Euler(0f, 0f, 90f) : Quaternion.Euler(0f, 180f, 0f);
        if (warrior.isUser)
        {
            NGUITools.SetLayer(cachedGrenade, 9);
            grenadeTrans.localScale = Vector3.one * launcher.missileScale;
        }
		projectile = cachedGrenade.GetComponent<AProjectile>();
		projectile.owner = warrior;
		projectile.Configure(ammoid);

	}

    private Vector3 LaunchPos
    {
        get
        {
			// A server throw message, when present, overrides every local computation here and in
			// `LaunchSpeed`.
			com.syvanex.gclient.ScGrenadeThrow throwing = attackParams as com.syvanex.gclient.ScGrenadeThrow;
			if (throwing != null)
			{
				return BeanConverter.toVector3(throwing.pos);
			}
			
			if(cachedCameraTrans == null)
                cachedCameraTrans = Camera.main.transform;
			
            // Grenades start 0.1 above the camera; shells start from the model's current position.
            if (grenader)
                return cachedCameraTrans.position + Vector3.up * 0.1f;
            else
                return projectile.cachedTrans.position;
        }
    }

    private Vector3 LaunchSpeed
    {
        get
        {
			com.syvanex.gclient.ScGrenadeThrow throwing = attackParams as com.syvanex.gclient.ScGrenadeThrow;
			if (throwing != null) 
			{
				return BeanConverter.toVector3(throwing.speed);
			}

			if(cachedCameraTrans == null)
                cachedCameraTrans = Camera.main.transform;

            // Example: forward (0,0,1) with boostY 1 gives (0,1,1), normalized to (0,0.707,0.707).
            // With launchSpeed 20 that is (0,14.1,14.1), plus the warrior's speed.
            if (grenader)
            {
                Vector3 throwdir = cachedCameraTrans.forward + Vector3.up * boostY;
                return warrior.Speed + throwdir.normalized * launchSpeed;
            }
            else
            {
                // The launcher aims at the first ray hit within 15 units along the camera's
                // forward direction, or at the point 15 units ahead when nothing is hit.
                Vector3 target = cachedCameraTrans.position + cachedCameraTrans.forward * 15f;
                RaycastHit hit;
                if (Physics.Raycast(cachedCameraTrans.position, cachedCameraTrans.forward, out hit, 15f, 1048577))
                {
                    target = hit.point;
                }
                Vector3 throwdir = (target - projectile.cachedTrans.position).normalized + Vector3.up * boostY;
                return warrior.Speed + throwdir.normalized * launchSpeed;
            }
        }
    }

	private int serial
	{
		get
		{
			com.syvanex.gclient.ScGrenadeThrow throwing = attackParams as com.syvanex.gclient.ScGrenadeThrow;
			if (throwing != null)
			{
				return throwing.serial;
			}
			
			// -1 means there was no throw message.
			return -1;
		}
	}

    protected float _waitTime = -1f;
    /// <summary>
    /// Reads the Wait animation length once and caches it, using -1 to mean not yet read. Lengths
    /// above 2 become 1, so 3 becomes 1 while 1.5 stays.
    /// </summary>
    protected float waitTime
    {
        get
        {
            if (_waitTime < 0f)
            {
                _waitTime = WeaponAnimator.GetDuration("Wait");
                if (_waitTime > 2f)
                    _waitTime = 1f;
            }
            return _waitTime;
        }
    }
}
