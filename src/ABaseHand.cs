using UnityEngine;
using System.Collections;
using client;
using com.syvanex.data;
using com.syvanex.gclient;
using System.Collections.Generic;

/// <summary>
/// Melee hand weapon base class. FireTask keeps Firing set for speed + fireDuration while OneShot
/// plays a random swing, then, for related warriors, picks one target in a fan in front of the aim
/// ray and reports the hit through warrior.Shoot. Subclasses supply the audio clips and can change
/// hit capture and aiming.
/// </summary>
public abstract class ABaseHand : AWeapon
{
    public float speed;
    public float range;
    public float fanAngle = 90f;
    protected AudioArg takeAudio;
    protected AudioArg fireAudio;
    protected AudioArg bodyAudio;
    protected AudioArg wallAudio;
    public float fireDuration;
    protected bool all_world;
    public override float ShootFreq
    {
        get
        {
            // Example: speed 0.5 gives a shot frequency of 0.6.
            return this.speed + 0.1f;
        }
    }
    public override float HitGap
    {
        get
        {
            // Same delay that OneShot waits before playing the body-hit sound.
            return this.fireTime * 0.65f;
        }
    }
    public override float Range
    {
        get
        {
            return this.range;
        }
    }
    
    public override float FanAngle
    {
        get { return fanAngle; }
    }
    protected override void Synch(int id)
    {
        base.Synch(id);
        this.actType = 9;
        this.shootType = 1;
        this.fireIndex = 1;
    }
    /// <summary>
    /// realTime and Time.time are read in the same frame, so the wait equals speed + fireDuration,
    /// e.g. 0.5 + 0.3 keeps Firing true for 0.8 s.
    /// </summary>
    public override IEnumerator FireTask()
    {
        Firing = true;
        var realTime = Time.time;
        StartCoroutine(OneShot());
        var time = realTime + speed + fireDuration - Time.time;
        if (time > 0)
            yield return new WaitForSeconds(time);
        Firing = false;
    }
    protected override IEnumerator OneShot()
    {
        if (warrior.alive)
        {
            // Int Random.Range excludes the upper bound, so the swing index is 1 or 2.
            fireIndex = Random.Range(1, 3);
			WeaponAnimator.Fire(fireIndex, fireDuration);
        }
        PlayAudio(fireAudio, true, 1f);
        // Hit detection and the Shoot report run only for warriors DataPool marks as related;
        // others only animate and play sound.
        if (DataPool.IsRelated(warrior.roleid))
        {
            // Waits a quarter of the swing before sampling the aim, so the hit lands
            // mid-animation.
            yield return new WaitForSeconds(fireDuration*0.25f);
            var ray = GetAimRay();
            var targetHits = CaptureHit(ray, range, true);
            warrior.Shoot(ray.origin, ray.direction, targetHits);
            if (targetHits.Count > 0)
            {
                yield return new WaitForSeconds(fireTime*0.65f);
                PlayAudio(bodyAudio, false, 1f);
            }
        }
        yield return 0;
    }

    protected override IEnumerator TakeIn()
    {
        TakeIning = true;
		WeaponAnimator.TakeIn();
		PlayAudio(takeAudio, true, 1f);
        yield return new WaitForSeconds(takeTime);
        TakeIning = false;
    }

    /// <summary>
    /// Reuses cachedTargetHits after releasing its contents to the pool, so the returned list is
    /// only valid until the next call. At most one target is added; with none, a raycast hit within
    /// range plays the wall sound.
    /// </summary>
    protected virtual List<TargetHit> CaptureHit(Ray ray, float maxRange, bool hitAudio=false)
    {
        Util.ReleaseToPool(cachedTargetHits);
        var target = ClientManager.IsAlarmEnemy(warrior, ray.direction, maxRange, fanAngle, this.all_world);
        if (target != null)
        {
                cachedTargetHits.Add(target);
        }
        else if (Physics.Raycast(ray, maxRange))
        {
            PlayAudio(wallAudio, false, 1f);
        }

        return cachedTargetHits;
    }

    /// <summary>
    /// Robots aim from their view position along their shoot direction; everyone else uses the
    /// screen-centre ray.
    /// </summary>
    protected virtual Ray GetAimRay()
    {
        var robot = attackParams as Robot;
        if (robot != null)
            return new Ray(robot.ViewPosition, robot.GetShootDirection(0));
        else
            return Consts.ScreenCenterRay;
    }
}
