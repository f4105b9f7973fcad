/*
 * Handles a melee weapon with light and heavy attacks, chosen by the externally set `heavyHit`.
 * `FireTask` starts `OneShot` and holds `Firing` for `speed` or `heavySpeed` seconds. `OneShot`
 * animates, plays audio and effects, and for related roles finds one target in a fan and reports
 * it through `warrior.Shoot`.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AMelee : AWeapon
{
    public float speed;
    public float range;
	public float fanAngle = 90f;

    public float heavySpeed;
    public float heavyRange;
	public float heavyFanAngle = 90f;
    internal bool heavyHit;

	private AGunAudio heavyMeleeAudio;
	private AudioArg heavyBodyAudio;
	private AudioArg heavyWallAudio;
    
	private AGunAudio meleeAudio;
	private AudioArg bodyAudio;
	private AudioArg wallAudio;
	
	private IList<int> fxtype;

    public override float ShootFreq
    {
        get
        {
            return speed;
        }
    }
    
	public override float HitGap
	{
		// Example: fireTime 1.0 gives 0.65.
		get { return fireTime * 0.65f; }
	}

	public override float FanAngle
    {
        get { return fanAngle; }
    }

	protected override void Synch(int id)
	{
		base.Synch(id);
		com.syvanex.data.Melee cache = GameData.instance.GetMelee(id);
		actType = cache.actType;
        shootType = 1;
        speed = cache.speed;
        range = cache.range;
		fanAngle = cache.fanAngle;
        bodyAudio = AGunAudio.GetAudio(cache.bodyAudioSource,cache.hitAudioDelay);
        wallAudio = AGunAudio.GetAudio(cache.wallAudioSource, cache.hitAudioDelay);
        // The talent shortens the user's light interval by `MeleeAcc` percent; `MeleeAcc` 10 turns
        // 0.8 into 0.72.
        if (warrior != null && warrior.isUser)
            speed *= 1f - TalentManager.MeleeAcc * 0.01f;
		
		meleeAudio = AGunAudio.GetGunAudio(id);
		fxtype = cache.fx;
		
		heavySpeed = cache.heavySpeed;
		heavyRange = cache.heavyRange;
		heavyFanAngle = cache.heavyFanAngle;
        heavyBodyAudio = AGunAudio.GetAudio(cache.heavyBodyAudioSource, cache.heavyHitAudioDelay);
        heavyWallAudio = AGunAudio.GetAudio(cache.heavyWallAudioSource, cache.heavyHitAudioDelay);
		heavyMeleeAudio = AGunAudio.GetGunAudio(id);
	}

    public override void SetFxActive(bool active)
    {
		// Activating re-attaches the effects from `fxtype`; deactivating hides each object in
		// `fxObjs`.
		if(active)
			this.AttachFX(fxtype, warrior);
		else
		{
			for(int i=0, imax = fxObjs.Count; i < imax; i++)
			{ fxObjs[i].SetActive(false); }
		}
    }

    protected override void Initialize()
    {
        base.Initialize();
		this.AttachFX(fxtype, warrior);
	}

    public override IEnumerator FireTask()
    {
		Firing = true;
		float realTime = Time.time;
		StartCoroutine(OneShot());

        // Measured from when `FireTask` started, so the time spent in `OneShot` counts toward the
        // interval.
        float remainTime = realTime + (heavyHit ? heavySpeed : speed) - Time.time;
        if (remainTime > 0f)
        {
            yield return new WaitForSeconds(remainTime);
        }

		Firing = false;
	}

	protected override IEnumerator OneShot()
	{
        if (heavyHit)
        {
            if (warrior.alive)
            {
                // A heavy attack uses animation 2 for the user and 1 for others.
                if (warrior.isUser)
				   WeaponAnimator.Fire(2);
                else
                    WeaponAnimator.Fire(1);
            }
			PlayAudio(heavyMeleeAudio.FireAudio, true);
            StartCoroutine(ShowEffects());
            // Only related roles compute hits and report them; others only animate.
            if (client.DataPool.IsRelated(warrior.roleid))
            {
                Ray ray = GetAimRay();
				List<com.syvanex.gclient.TargetHit> targetHits = CaptureHit(ray, heavyRange, true);
				// The last argument is 1 for heavy and 0 for light.
				warrior.Shoot(ray.origin, ray.direction, targetHits, 1);
				
				if (targetHits.Count > 0)
				{
                    yield return new WaitForSeconds(fireTime * 0.5f);
					PlayAudio(heavyBodyAudio, false);
				}
            }

            yield return 0;
        }
        else
        {
            if (warrior.alive)
            {
                if (warrior.isUser || actType == 10)
                {
                    // `Random.Range` with integers excludes the upper bound, so this picks 1 or 2.
                    fireIndex = Random.Range(1, 3);
                    WeaponAnimator.Fire(fireIndex);
                }
                else
                {
                    WeaponAnimator.Fire(1);
                }
            }
			PlayAudio(meleeAudio.FireAudio, true);
            StartCoroutine(ShowEffects());

            if (client.DataPool.IsRelated(warrior.roleid))
            {
                Ray ray = GetAimRay();
				List<com.syvanex.gclient.TargetHit> targetHits = CaptureHit(ray, range, true);
                warrior.Shoot(ray.origin, ray.direction, targetHits, 0);
                
				if (targetHits.Count > 0)
				{
                    // On a hit, the body sound plays half of fireTime later.
                    yield return new WaitForSeconds(fireTime * 0.5f);
					PlayAudio(bodyAudio, false);
				}
            }

            yield return 0;
        }
	}

    protected override IEnumerator TakeIn()
    {
		TakeIning = true;
		WeaponAnimator.TakeIn();
		PlayAudio(meleeAudio.TakeAudio, true);
		yield return new WaitForSeconds(takeTime);
		TakeIning = false;
	}

	/// <summary>
	/// Reuses the shared `cachedTargetHits`, returning its previous contents to the pool first, so
	/// callers must use the list before the next call. It adds at most one target. With no target,
	/// a raycast that hits geometry in range plays the wall sound.
	/// </summary>
	protected List<com.syvanex.gclient.TargetHit> CaptureHit(Ray ray, float maxRange, bool hitAudio = false)
	{
		Util.ReleaseToPool(cachedTargetHits);
		
		com.syvanex.gclient.TargetHit targetHit = ClientManager.IsAlarmEnemy(warrior, ray.direction, maxRange, heavyHit ? heavyFanAngle : fanAngle);
		if (targetHit != null)
		{
			cachedTargetHits.Add(targetHit);
		}
        else if (Physics.Raycast(ray, maxRange, 1048577))
        {
            PlayAudio(heavyHit ? heavyWallAudio : wallAudio, false);
        }

		return cachedTargetHits;
	}
	
	private IEnumerator ShowEffects()
	{
		PlayEffects();
		
		yield return new WaitForSeconds(fireTime);
		
		StopEffects();
	}

    /// <summary>
    /// A Robot in `attackParams` supplies its own view ray; otherwise the ray goes through the
    /// screen centre.
    /// </summary>
    private Ray GetAimRay()
    {
        Robot robot = attackParams as Robot;
        if (robot != null)
        {
            return new Ray(robot.ViewPosition, robot.GetShootDirection(0f));
        }
        return Consts.ScreenCenterRay;
    }
}
