/*
 * Turns attack requests into shots, hit tests, ammo bookkeeping, reloads and first-person camera
 * and model feedback for one gun. For the local user, Attack starts FireTask, which paces OneShot
 * calls inside one fire window; for other warriors, Attack stores the received parameters and runs
 * OneShot directly. OneShot spends a round, builds aim rays with GetAimRay or GetAimRays, resolves
 * penetration in CaptureHit and reports the results through the warrior. Synch copies table data
 * into the fields, and Initialize then reads data and reloadTimes to apply defaults, buffs and
 * attachments. Most coroutines keep an integer token: bumping the shared counter makes any older
 * instance stop at its next check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using client.data;
using com.syvanex.data;
using com.syvanex.gclient;
using UnityEngine;
using Random = UnityEngine.Random;

public class AGun : AWeapon
{
    private const float SightActionRate = 2f;

    /// <summary>
    /// Seconds between fire cycles; OpenSight adds the sight's fire slowdown to it and ShutSight
    /// restores it from gunShootGap.
    /// </summary>
    public float shootSpeed;
    /// <summary>
    /// Shots per trigger cycle. Synch raises it to at least 1, and together with bulletPerShoot it
    /// decides harmPerFire.
    /// </summary>
    public int shootPerFire;
    public float shootInterval;
    public int bulletPerShoot;
    /// <summary>
    /// OneShot ejects a shell when this is above 0, but OneShotVariety only ejects one when it is
    /// exactly 1.
    /// </summary>
    public int shellJump;
    public float speedDown;
    public float drawSpeed;
    public float minDistributionStand;
    public float minDistributionCrouch;
    public float minDistributionRun;
    public float minDistributionWalk;
    public float minDistributionCrouchWalk;
    /// <summary>
    /// Synch loads this from the table's crouch-jump column; DistributionMin returns it whenever
    /// the warrior is jumping.
    /// </summary>
    public float minDistributionJump;
    public float distributionPlusPerBulletStand;
    public float distributionPlusPerBulletCrouch;
    public float distributionPlusPerBulletRun;
    public float distributionPlusPerBulletWalk;
    public float distributionPlusPerBulletCrouchWalk;
    public float distributionPlusPerBulletJump;
    public float maxDistributionStand;
    public float maxDistributionCrouch;
    public float maxDistributionRun;
    public float maxDistributionWalk;
    public float maxDistributionCrouchWalk;
    public float maxDistributionJump;
    public float distributionRecovery;
    /// <summary>
    /// Radius handed to Util.UniformInCircle and to robot.ShootDistribution when one trigger emits
    /// several rays.
    /// </summary>
    public int grapeshotdistribution;
    /// <summary>
    /// crosshairJumpL and crosshairJumpH bound the kicked camera in normlizeCamera: pitch to ±H and
    /// yaw to ±L/2.
    /// </summary>
    public float crosshairJumpL;
    public float crosshairJumpH;
    /// <summary>
    /// Pitch (Y) and yaw (X) kick per shot from ShakeLookAt. Initialize scales both down by the
    /// accuracy talent.
    /// </summary>
    public float cameraJumpX;
    public float cameraJumpY;
    /// <summary>
    /// Angular speed used to time the camera's return. The duration is the current rotation angle
    /// divided by this value.
    /// </summary>
    public float cameraRecovery;
    /// <summary>
    /// When above 0, hits are found with sphere casts of this radius; otherwise thin raycasts are
    /// used.
    /// </summary>
    public float hitRange;
    public int clip;
    /// <summary>
    /// When the pool holds no player data, ammoTotalReserve falls back to ammo minus clip.
    /// </summary>
    public int ammo;
    public int vipAmmo;
    public int sightID;
    public float recoil;
    public float maxRecoil;
    public float recoilRecover;
    /// <summary>
    /// 1 reloads the whole clip in one timed step. 3 runs an intro, one feed per round and an
    /// outro, using reloadTimes[0..2].
    /// </summary>
    public int reloadType;
    /// <summary>
    /// Model kick-back along the parent's z; RetractTask only runs when retractValid holds.
    /// </summary>
    public float retract;
    public float retractMax;
    public float retractSpeed;
    public float retractRecover;
    public float retractKeep;

    /// <summary>
    /// max(shootPerFire, bulletPerShoot). A value above 1 selects the multi-ray path and sizes
    /// cachedAimRay and cachedBulletpoints.
    /// </summary>
    private int harmPerFire = 1;

    /// <summary>
    /// Multipliers on draw and reload time. They stay 1 for other warriors; for the user Initialize
    /// sets them from buffs with a floor of 0.1.
    /// </summary>
    private float takeinRate = 1;
    private float reloadRate = 1;
    private AGunAudio gunAudio = new AGunAudio();

    private Gun data;
    /// <summary>
    /// How long the muzzle effect stays on per shot; Synch shortens it to shootInterval for bursts.
    /// </summary>
    private float fireEffectTime = 0.1f;
    private float shellDelay;
    private float shellPosY;
    private float shellPosZ;

    /// <summary>
    /// Rounds currently in the clip as seen by this weapon; OneShot, ClipReloaded and Equipped
    /// change it.
    /// </summary>
    private int surplusBullets;
    /// <summary>
    /// shootSpeed as loaded by Synch, kept so that sight changes can be undone exactly.
    /// </summary>
    private float gunShootGap;

    private float[] reloadTimes;
    /// <summary>
    /// Shared buffers that GetAimRays fills and returns. Their contents are overwritten on the next
    /// call, so results must be used first.
    /// </summary>
    private Ray[] cachedAimRay;
    private Vector2[] cachedBulletpoints;

    /// <summary>
    /// Set in Synch only when retract is positive, no larger than retractMax, and both speeds are
    /// positive.
    /// </summary>
    private bool retractValid;

    private IList<int> fxtype;
    private string suffix;
    /// <summary>
    /// Shots still owed in the current burst. FireTask lowers it before each OneShot, which
    /// compares it with shootPerFire - 1 to detect the first shot.
    /// </summary>
    private int shootSurplus;

    private PlayerData playerData;
    /// <summary>
    /// Both flags are read from DataPool in ResetWeapon. isHero selects camera-based aiming and the
    /// deeper penetration limit in CaptureHit.
    /// </summary>
    private bool isRelated = false;
    private bool isHero = false;

    /// <summary>
    /// Refreshed by the ammoid setter from the weapon id and ammo id; CaptureHit uses them as cast
    /// length and penetration strength.
    /// </summary>
    private float maxrange;
    private int penetration;

    private Transform trans;
    /// <summary>
    /// Reload token. 0 means no reload is pending, and any change makes a waiting Reload coroutine
    /// drop its remaining steps.
    /// </summary>
    private int reloadIndex;
    private Transform cameraTransform;
    private int jumpRecoverIndex;
    /// <summary>
    /// Token for recoverCamera. ShootEffects bumps it on every user shot, so a new shot cancels the
    /// camera return already running.
    /// </summary>
    private int shootVer;
    private int retractIndex;
    private Transform arsenalTransform;
    private int waggleIndex;

    //准备.
    protected bool hasPreheat = false;
    /// <summary>
    /// True while Preheat is counting; Attack waits on it and Flameout blocks until it clears.
    /// </summary>
    protected bool preheating = false;
    /// <summary>
    /// Negative means not yet computed; the preheatTime getter fills it in once.
    /// </summary>
    protected float _preheatTime = -1;
    /// <summary>
    /// Prepare bumps the opposite token, so opening the sight cancels a pending shut and the
    /// reverse.
    /// </summary>
    private int openSightIndex;
    private int shutSightIndex;
    private int offsetIndex;

    /// <summary>
    /// Used by FireTask to wait out the rest of a fire window in wall-clock milliseconds.
    /// </summary>
    private readonly Stopwatch stopwatch = new Stopwatch();

    //增益。
    /// <summary>
    /// 射速.
    /// </summary>
    private float shootGap => warrior.isUser ? shootSpeed * HideSeek.FireRate : shootSpeed;

    /// <summary>
    /// 弹药总量.
    /// </summary>
    private int ammoTotalReserve
    {
        // Reads player data again on each access. Without it, e.g. ammo 120 and clip 30 give a
        // reserve of 90.
        get
        {
            var playerData = client.DataPool.GetPlayerData(warrior.roleid);
            return playerData != null ? playerData.AmmoReserveFull : ammo - clip;
        }
    }

    /// <summary>
    /// Sum of all reload phases, e.g. [0.5, 0.4, 0.6] gives 1.5. For the user these values are
    /// already scaled by reloadRate in Initialize.
    /// </summary>
    public override float ReloadGap
    {
        get
        {
            var total = 0f;
            foreach (var time in reloadTimes)
                total += time;
            return total;
        }
    }

    /// <summary>
    /// For the user, also resets the sight UI and the main camera's field of view. It refreshes the
    /// cached player flags and clears the preheat state.
    /// </summary>
    protected override void ResetWeapon()
    {
        base.ResetWeapon();

        if (warrior.isUser)
        {
            EventManager.Dispatch(Events.Sight_Light, Judger.IsSight1or2(sightID));
            EventManager.Dispatch(Events.Sight_Telescope, false);
            if (Camera.main != null)
                Camera.main.fieldOfView = 45;
        }

        playerData = client.DataPool.GetPlayerData(warrior.roleid);
        isRelated = client.DataPool.IsRelated(warrior.roleid);
        isHero = client.DataPool.IsHero(warrior.roleid);
        trans = transform;
        preheating = false;
        hasPreheat = false;
    }

    /// <summary>
    /// TakeIning keeps IsIdle false during the draw. Equipped loads surplusBullets from ammoInClip
    /// before the wait.
    /// </summary>
    protected override IEnumerator TakeIn()
    {
        TakeIning = true;
        WeaponAnimator.TakeIn();
        PlayAudio(gunAudio.TakeAudio, true);
        Equipped();

        yield return new WaitForSeconds(takeTime * takeinRate);

        // After drawing an empty gun, a reload is requested only if reserve ammo remains.
        if (surplusBullets <= 0 && ammoReserve > 0)
        {
            warrior.FillBullet();
        }

        TakeIning = false;
    }

    /// <summary>
    /// Firing stays true for the whole window, so IsIdle stays false and Attack cannot start a
    /// second FireTask.
    /// </summary>
    public override IEnumerator FireTask()
    {
        Firing = true;

        if (surplusBullets == 0)
        {
            // Reloading with an empty clip only blocks for half a gap. Otherwise the empty click
            // plays and a full gap is blocked.
            if (Reloading)
            {
                yield return new WaitForSeconds(shootGap * 0.5f);
            }
            else
            {
                ClipEmpty();
                yield return new WaitForSeconds(shootGap);
            }
        }
        else
        {
            // Example: shootGap 0.1, shootPerFire 3, shootInterval 0.02 schedules shots at t,
            // t+0.02 and t+0.04, all inside the window ending at t+0.1.
            float realTime = Time.time;
            float nextFire = realTime + shootGap;
            shootSurplus = shootPerFire;
            float shotTime = realTime;
            // The burst also ends early when the clip runs dry or the window closes.
            while (shootSurplus > 0 && surplusBullets > 0 && Time.time < nextFire)
            {
                if (Time.time >= shotTime)
                {
                    shootSurplus--;
                    // Waits for OneShot to finish, which on the last round includes its fireTime
                    // wait.
                    yield return StartCoroutine(OneShot());
                    shotTime += shootInterval;
                }
                
                // Time is polled once per frame, so shots can never come faster than the frame
                // rate.
                yield return 0;
            }

            // ShakeCamera skips its own recovery for shootType 2, so a multi-shot burst of that
            // type recovers once here.
            if (shootPerFire > 1 && shootType == 2)
                RecoverCamera();

            // Milliseconds left in the window; e.g. nextFire 10.1 and now 10.04 leave 60 ms.
            float remainTime = (nextFire - Time.time) * 1000;
            if (remainTime > 0)
            {
                // Wall-clock time is used here rather than frames.
                stopwatch.Reset();
                stopwatch.Start();
                while (stopwatch.ElapsedMilliseconds < remainTime)
                    yield return null;
                stopwatch.Stop();
            }
        }

        Firing = false;
    }

    /// <summary>
    /// For non-heroes, a ShootDamage replays a received origin and direction, and a Robot aims with
    /// a spread drawn between DistributionMin and DistributionMax. Otherwise the screen-centre ray
    /// is used.
    /// </summary>
    private Ray GetAimRay()
    {
        if (!isHero)
        {
            var param = attackParams as ShootDamage;
            if (param != null)
            {
                return new Ray(BeanConverter.toVector3(param.position), BeanConverter.toDirVector3(param.dir));
            }
            var robot = attackParams as Robot;
            if (robot != null)
            {
                var distribution = Random.Range(DistributionMin, DistributionMax);
                return new Ray(robot.ViewPosition, robot.GetShootDirection(distribution));
            }
        }

        //这其中有两次屏幕到摄像机的转换, 会造成精度损失.
        var camera = Lod.LodCamera;
        if (camera != null)
        {
            // The screen centre is moved by a random offset from GetDistribution before the ray is
            // cast, so crosshair spread becomes angular error.
            var originPoint = Consts.ScreenCenter;
            var distribution = GetDistribution();
            originPoint.x += distribution.x;
            originPoint.y += distribution.y;
            return camera.ScreenPointToRay(originPoint);
        }

        // Without a LOD camera, the weapon's own forward axis is used.
        return new Ray(trans.position, trans.forward);
    }

    /// <summary>
    /// Fills and returns cachedAimRay. idx counts rays written in this call.
    /// </summary>
    private IEnumerable<Ray> GetAimRays()
    {
        var idx = 0;

        if (!isHero)
        {
            var param = attackParams as List<ShootDamage>;
            if (param != null)
            {
                // Replicated multi-shots take one ray per received entry, written in order.
                for (var i = 0; i < param.Count; ++i)
                {
                    var data = param[i];
                    cachedAimRay[idx++] = new Ray(BeanConverter.toVector3(data.position), BeanConverter.toDirVector3(data.dir));
                }
                return cachedAimRay;
            }

            // For robots, only the number of points matters; it sets how many rays are built
            // around one base direction.
            Util.UniformInCircle(cachedBulletpoints, grapeshotdistribution);

            var robot = attackParams as Robot;
            if (robot != null)
            {
                var viewpoint = robot.ViewPosition;
                var distribution = Random.Range(DistributionMin, DistributionMax);
                var direction = robot.GetShootDirection(distribution);
                for (var i = 0; i < cachedBulletpoints.Length; ++i)
                {
                    // All pellets share the viewpoint, and each gets its own scatter around the
                    // drawn direction.
                    cachedAimRay[idx++] = new Ray(viewpoint, robot.ShootDistribution(direction, grapeshotdistribution));
                }
            }
        }
        else
        {
            //这其中有两次屏幕到摄像机的转换, 会造成精度损失.
            var camera = Lod.LodCamera;
            if (camera != null)
            {
                var originPoint = Consts.ScreenCenter;
                var distribution = GetDistribution();

                // Every pellet adds the same crosshair offset plus its own disk point, so the
                // whole pattern moves with the spread.
                Util.UniformInCircle(cachedBulletpoints, grapeshotdistribution);
                for (var i = 0; i < cachedBulletpoints.Length; ++i)
                {
                    var grape = cachedBulletpoints[i];
                    cachedAimRay[idx++] = camera.ScreenPointToRay(new Vector3(
                        originPoint.x + distribution.x + grape.x,
                        originPoint.y + distribution.y + grape.y, 0));
                }
            }
            else
            {
                // Without a camera, every ray is the same weapon-forward ray.
                var aimRay = new Ray(trans.position, trans.forward);
                for (var i = 0; i < cachedBulletpoints.Length; ++i)
                {
                    cachedAimRay[idx++] = aimRay;
                }
            }
        }
        return cachedAimRay;
    }

    public override int ammoid
    {
        // Switching ammo recomputes range and penetration at once, so CaptureHit always uses the
        // current ammo.
        set
        {
            _ammoid = value;
            maxrange = AimAssistor.getMaxRange(id, ammoid);
            penetration = AimAssistor.getPenetration(id, ammoid);
        }
    }

    protected override IEnumerator OneShot()
    {
        // Firing cancels a pending reload by resetting reloadIndex, which Reload checks after each
        // wait.
        if (reloadIndex != 0)
            FillBulletAbort(true);

        // Ammo is only spent and published while Status.HasActive; otherwise shots do not change
        // the clip.
        if (Status.HasActive)
        {
            surplusBullets--;
            client.DataPool.AmmoReduce(playerData, isHero);
            client.DataPool.AmmoChanged(playerData, isHero, surplusBullets, ammoReserve);
        }

        // Example: shootPerFire 3 gives 2 on the first shot and 1, 0 on later ones. Attack sets
        // this directly for other warriors so their shots count as first.
        var firstTrigger = shootSurplus == shootPerFire - 1;

        // The single-ray path runs for every shot of a burst, and also for a single replicated
        // ShootDamage even when harmPerFire is above 1.
        if (harmPerFire <= 1 || attackParams is ShootDamage)
        {
            var aimRay = GetAimRay();
            GenerateAmmo(aimRay, maxrange);

            if (isRelated)
            {
                var targetHits = CaptureHit(aimRay, maxrange, penetration);
                warrior.Shoot(aimRay.origin, aimRay.direction, targetHits);
            }
        }
        else if (firstTrigger)
        {
            // Multi-ray fire is built only on a burst's first shot; later shots in that burst
            // trace no rays.
            var shoots = new List<ShootHit>();
            var rays = GetAimRays();
            foreach (var ray in rays)
            {
                if (isRelated)
                {
                    var targetHits = CaptureHit(ray, maxrange, penetration);
                    shoots.Add(new ShootHit(
                        BeanConverter.toBean(ray.origin),
                        BeanConverter.toBean(ray.direction),
                        new List<TargetHit>(targetHits.ToArray())
                    ));
                }
                GenerateAmmo(ray, maxrange);
            }
            // Reached even when not related, in which case an empty list is sent.
            warrior.MultiShoot(shoots);
        }

        // Animation and fire sounds play once per burst, not per shot.
        if (firstTrigger)
        {
            if (warrior.alive)
                WeaponAnimator.Fire(suffix);
            PlayAudio(gunAudio.FireAudio);
            PlayAudio(gunAudio.FireFeedAudio);
            PlayAudio(gunAudio.FireSlapAudio);
        }

        if (warrior.isUser)
        {
            ACrosshair.shooted = true;
            if (shellJump > 0)
                StartCoroutine(JumpAmmoShell(warrior.arsenal.BoneWeapon));
        }

        // Runs on every shot; ShootEffects decides which parts apply.
        StartCoroutine(ShootEffects());

        //判断为最后一颗子弹.
        if (Status.HasActive && surplusBullets <= 0)
        {
            // Waits out fireTime before emptying. With reserve left a reload is requested; with
            // none, a refill only happens for the user while AGreenGuider.IsUndone.
            yield return new WaitForSeconds(fireTime);
            if (warrior.isUser)
            {
                Recover();
            }

            if (ammoReserve <= 0)
            {
                if (warrior.isUser && AGreenGuider.IsUndone)
                    ReFull();
            }
            else
            {
                warrior.FillBullet();
            }
        }
    }

    /// <summary>
    /// Waits shellDelay minus 0.02 s, e.g. 0.1 gives 0.08. A delay of 0 or less spawns the shell at
    /// once.
    /// </summary>
    protected IEnumerator JumpAmmoShell(Transform trans)
    {
        if (shellDelay > 0)
            yield return new WaitForSeconds(shellDelay - 0.02f);
        Level.Instance.AddAmmoShell(trans, true, shellPosY, shellPosZ);
    }

    /// <summary>
    /// User-only variant that runs the hit tests without reporting them, spending ammo or playing
    /// fire audio, then uses the lighter effect set.
    /// </summary>
    protected void OneShotVariety()
    {
        if (warrior.isUser)
        {
            if (harmPerFire <= 1)
            {
                CaptureHit(GetAimRay(), maxrange, penetration);
            }
            else
            {
                var rays = GetAimRays();
                foreach (var ray in rays)
                    CaptureHit(ray, maxrange, penetration);
            }

            ACrosshair.shooted = true;

            if (shellJump == 1)
            {
                Level.Instance.AddAmmoShell(warrior.arsenal.BoneWeapon, false, 0, 0);
            }

            ShootEffectVariety();
            Recover();
        }
    }

    /// <summary>
    /// 穿透计算.
    /// </summary>
    private List<TargetHit> CaptureHit(Ray ray, float range, float penetration)
    {
        // Releases the previous results and refills cachedTargetHits, which is also the returned
        // list and so is only valid until the next call.
        Util.ReleaseToPool(cachedTargetHits);

        var capture = hitRange > 0 ? Physics.SphereCastAll(ray, hitRange, range) : Physics.RaycastAll(ray, range);

        if (capture.Length == 0)
        {
            return cachedTargetHits;
        }

        // A single hit needs no sorting or penetration pass.
        if (capture.Length == 1)
        {
            var hit = Hit(capture[0]);
            if (hit != null)
                cachedTargetHits.Add(hit);
            return cachedTargetHits;
        }

        // The hits are ordered with RaycastHitComparer so that the walk below goes from the
        // nearest entry to the farthest.
        Array.Sort(capture, RaycastHitComparer.instance);

        //穿透.
        var maxPenetration = isHero ? 6 : 3;
        // Example: 5 hits, not a hero, caps at 3, so the deepest considered hit is capture[2].
        var count = Math.Min(maxPenetration, capture.Length);
        var deepestHitInfo = capture[count - 1];
        // A ray cast back from the deepest hit meets the exit faces of colliders passed on the
        // way. It stops 0.35 short of the origin.
        var backwardRay = new Ray(ray.GetPoint(deepestHitInfo.distance), -ray.direction);
        RaycastHit[] backwardCaptures = null;

        if (deepestHitInfo.distance - 0.35f > 0)
        {
            backwardCaptures = hitRange > 0
                ? Physics.SphereCastAll(backwardRay, hitRange, deepestHitInfo.distance - 0.35f)
                : Physics.RaycastAll(backwardRay, deepestHitInfo.distance - 0.35f);
        }

        var distances = 0f;
        for (int i = 0; i < count; ++i)
        {
            // Each target gets the penetration distance gathered from the colliders in front of
            // it.
            var hit = Hit(capture[i], distances);
            if (hit != null)
            {
                // A target already in the list is skipped, together with its thickness
                // contribution.
                if (APenetrator.FindHit(cachedTargetHits, hit) != -1)
                    continue;
                cachedTargetHits.Add(hit);
            }

            //通过射线方式补充穿透.
            if (backwardCaptures != null)
            {
                // Looks for the same collider on the backward cast; only then is its exit point
                // known.
                var idx = APenetrator.FindHit(backwardCaptures, capture[i]);
                if (idx != -1)
                {
                    if (IsIgnoreLayer(capture[i]))
                        continue;
                    if (IsTpsController(capture[i]))
                        continue;
                    if (IsSelfHit(capture[i]))
                        continue;

                    var pen = APenetrator.GetPenetration(capture[i]);
                    // The walk ends at a material with no penetration value, or one that is at
                    // least as strong as the gun, so deeper hits are dropped.
                    if (pen == 0 || pen >= penetration)
                        break;

                    // Thickness example: deepest 10, entry 4, exit found 5.5 back from the deepest
                    // point gives 10 - 4 - 5.5 = 0.5.
                    var gap = deepestHitInfo.distance - capture[i].distance - backwardCaptures[idx].distance;
                    distances += APenetrator.Distance(gap, pen, penetration);
                }
            }
        }

        return cachedTargetHits;
    }

    /// <summary>
    /// The fill count is fixed at the start. For reloadType values other than 1 and 3, only
    /// Reloading and the clip-out sound are set here.
    /// </summary>
    private IEnumerator Reload()
    {
        Reloading = true;

        var fills = GetFillCount();

        if (Random.Range(0, 1f) < 0.25f)
        {
            client.AudioEffects.AudioExtra(warrior.Property, "Reload", warrior.gameObject, 0, 0);
        }

        PlayAudio(gunAudio.ClipOutAudio);

        // The token taken here is compared after every wait; FillBulletAbort or a newer reload
        // makes it stale.
        var tmpReloadIndex = ++reloadIndex;

        if (reloadType == 1)
        {
            // Type 1 is one wait of reloadTimes[0], then the whole fill is passed to the warrior.
            WeaponAnimator.Reload(suffix, reloadTimes[0]);
            PlayAudio(gunAudio.ClipFeedAudio, false, reloadRate);
            PlayAudio(gunAudio.ClipSlapAudio, false, reloadRate);
            PlayAudio(gunAudio.ClipInAudio, false, reloadRate);
            yield return new WaitForSeconds(reloadTimes[0]);
            if (tmpReloadIndex == reloadIndex)
            {
                warrior.FillBulletStop(fills);
                if (warrior.isUser)
                {
                    FillBulletAbort(true);
                }
            }
        }
        else if (reloadType == 3)
        {
            if (warrior.isUser)
            {
                // For the user, after the intro each round takes reloadTimes[1] and loads through
                // FillBulletStop(1). Since IsIdle allows firing here, a shot can stop the loop
                // between rounds.
                WeaponAnimator.PlayAction("Reload1", reloadTimes[0]);
                yield return new WaitForSeconds(reloadTimes[0]);
                var fill = 0;
                while (fill < fills)
                {
                    if (tmpReloadIndex != reloadIndex)
                        break;
                    WeaponAnimator.PlayAction("Reload2", reloadTimes[1], true);
                    PlayAudio(gunAudio.ClipFeedAudio, false, reloadRate);
                    var time = reloadTimes[1];
                    while (tmpReloadIndex == reloadIndex)
                    {
                        yield return 0;
                        time -= Time.deltaTime;
                        if (time <= 0)
                        {
                            ++fill;
                            warrior.FillBulletStop(1);
                            break;
                        }
                    }
                }
                if (tmpReloadIndex == reloadIndex)
                {
                    PlayAudio(gunAudio.ClipSlapAudio, false, reloadRate);
                    PlayAudio(gunAudio.ClipInAudio, false, reloadRate);
                    WeaponAnimator.PlayAction("Reload3", reloadTimes[2]);
                    yield return new WaitForSeconds(reloadTimes[2]);
                    FillBulletAbort(true);
                    warrior.FillBulletStop(0);
                }
            }
            else
            {
                // Others play one long reload; e.g. times [0.5, 0.4, 0.6] with 4 rounds give 0.5 +
                // 1.6 + 0.6 = 2.7 s.
                var time = reloadTimes[0] + fills * reloadTimes[1] + reloadTimes[2];
                WeaponAnimator.Reload();
                PlayAudio(gunAudio.ClipFeedAudio);
                while (tmpReloadIndex == reloadIndex && time > 0)
                {
                    yield return 0;
                    time -= Time.deltaTime;
                }
                if (tmpReloadIndex == reloadIndex)
                {
                    warrior.FillBulletStop(fills);
                }
            }
        }
    }

    /// <summary>
    /// With fill true, the clip is loaded from ammoInClip; the result is always published to
    /// DataPool.
    /// </summary>
    private void Equipped(bool fill = true)
    {
        if (fill)
            surplusBullets = ammoInClip;
        client.DataPool.AmmoChanged(warrior.roleid, surplusBullets, ammoReserve);
    }

    /// <summary>
    /// Example: clip 30, 25 loaded, reserve 3, count 5 gives min(5, 3, 5) = 3, so 28 loaded and
    /// reserve 0.
    /// </summary>
    private void ClipReloaded(int count)
    {
        if (surplusBullets >= clip || ammoReserve <= 0) return;
        var oriBullets = surplusBullets;
        var total = Mathf.Min(count, ammoReserve, clip - oriBullets);
        surplusBullets += total;
        ammoReserve -= total;
        client.DataPool.AmmoChanged(warrior.roleid, surplusBullets, ammoReserve);
    }

    /// <summary>
    /// Also clamps a negative clip to 0. Example: clip 30, 12 loaded, reserve 10 gives min(10, 18)
    /// = 10.
    /// </summary>
    private int GetFillCount()
    {
        if (surplusBullets >= clip || ammoReserve <= 0) return 0;
        if (surplusBullets < 0)
            surplusBullets = 0;
        var countTemp = Mathf.Min(clip, ammoReserve);
        return Mathf.Min(countTemp, clip - surplusBullets);
    }
    
    /// <summary>
    /// Applies one kick, clamps it with normlizeCamera, and then, one frame later, starts the right
    /// recovery.
    /// </summary>
    private IEnumerator ShakeCamera()
    {
        if (cameraTransform == null)
            cameraTransform = Camera.main.transform;

        var shake = ShakeLookAt();
        var elevation = Util.NormlizeAnge(cameraTransform.eulerAngles.x);
        // Near straight up, the pitch part of the kick is dropped.
        if (elevation <= -89f)
            shake.x = 0;

        var outside = false;
        var angles = cameraTransform.localEulerAngles + shake;
        angles = normlizeCamera(angles, ref outside);

        // When the pitch hit its upper clamp, a further -cameraJumpY is added on x for this frame.
        cameraTransform.localEulerAngles = angles + 
            (outside ? cameraJumpY * Vector3.left : Vector3.zero);

        yield return 0;

        // shootType 2 only eases back to the clamped angles, and only after an overshoot; other
        // types return fully to zero.
        if (shootType != 2)
            yield return StartCoroutine(recoverCamera());
        else if (outside)
            yield return StartCoroutine(JumpRecover(angles));
    }

    /// <summary>
    /// Example: 4 degrees at cameraRecovery 20 would take 0.2 s, but the duration is capped at 0.8
    /// of the fire gap.
    /// </summary>
    private IEnumerator JumpRecover(Vector3 angles)
    {
        if (cameraTransform == null)
            cameraTransform = Camera.main.transform;

        var tmpIndex = ++jumpRecoverIndex;
        var duration = Quaternion.Angle(Quaternion.identity, cameraTransform.localRotation) / cameraRecovery;
        if (duration <= 0.01f)
        {
            cameraTransform.localEulerAngles = Vector3.zero;
            yield break;
        }
        if (duration > shootGap * 0.8f)
            duration = shootGap * 0.8f;

        var time = Time.time;
        var localAngles = Util.Normlize(cameraTransform.localEulerAngles);

        // Ends when superseded, when the target is reached, or when the lerp completes; on
        // completion the token is reset.
        while (tmpIndex == jumpRecoverIndex && !cameraTransform.localEulerAngles.Equals(angles))
        {
            var lerp = (Time.time - time) / duration;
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
    /// 后座恢复.
    /// </summary>
    private IEnumerator recoverCamera()
    {
        // Resetting this token makes any running JumpRecover stop at its next check.
        jumpRecoverIndex = 0;

        if (cameraTransform == null)
            cameraTransform = Camera.main.transform;

        var myShootVer = ++shootVer;
        // Example: 3 degrees of offset at cameraRecovery 15 gives a 0.2 s return. Under 0.01 s it
        // snaps straight to zero.
        var duration = Quaternion.Angle(Quaternion.identity, cameraTransform.localRotation) / cameraRecovery;
        if (duration <= 0.01f)
        {
            cameraTransform.localEulerAngles = Vector3.zero;
            yield break;
        }

        var time = Time.time;
        var localAngles = Util.Normlize(cameraTransform.localEulerAngles);

        while (myShootVer == shootVer && !cameraTransform.localEulerAngles.Equals(Vector3.zero))
        {
            var lerp = (Time.time - time) / duration;
            if (lerp >= 1)
            {
                cameraTransform.localEulerAngles = Vector3.zero;
                yield break;
            }

            cameraTransform.localEulerAngles = Vector3.Lerp(localAngles, Vector3.zero, lerp);
            yield return 0;
        }
    }

    private IEnumerator RetractTask()
    {
        if (arsenalTransform == null)
            arsenalTransform = transform.parent;

        // A newer shot's RetractTask bumps retractIndex, and this one then stops moving the model.
        var tmpRetractIndex = ++retractIndex;
        var localPosition = arsenalTransform.localPosition;

        var tmpRetract = retract;
        if (localPosition.z - retract < -retractMax)
            tmpRetract = localPosition.z - retractMax;

        // Push-back time is distance over speed, e.g. 0.05 at 0.5 per second gives 0.1 s of
        // movement.
        var surplus = tmpRetract / retractSpeed;
        while (tmpRetractIndex == retractIndex && surplus > 0)
        {
            surplus -= Time.deltaTime;
            localPosition = arsenalTransform.localPosition;
            arsenalTransform.localPosition = new Vector3(localPosition.x, localPosition.y,
                localPosition.z - retractSpeed * Time.deltaTime);
            yield return 0;
        }

        localPosition = arsenalTransform.localPosition;
        yield return new WaitForSeconds(retractKeep);
        // Returns at retractRecover per second and stops before a step would cross 0; the final
        // snap below sets exact zero.
        while (tmpRetractIndex == retractIndex && localPosition.z < 0)
        {
            localPosition = arsenalTransform.localPosition;
            var zvalue = localPosition.z + retractRecover * Time.deltaTime;
            if (zvalue >= 0)
                break;
            arsenalTransform.localPosition = new Vector3(localPosition.x, localPosition.y, zvalue);
            yield return 0;
        }

        yield return 0;
        if (tmpRetractIndex == retractIndex)
            arsenalTransform.localPosition = Vector3.zero;
    }
    
    private IEnumerator WaggleTask()
    {
        if (arsenalTransform == null)
            arsenalTransform = transform.parent;

        // A newer waggle bumps waggleIndex, which ends this loop.
        var tmpWaggleIndex = ++waggleIndex;
        var localAngles = arsenalTransform.localEulerAngles;
        localAngles.y += Random.Range(-0.2f, 0.2f);
        localAngles.y = Mathf.Clamp(localAngles.y, -1f, 1f);
        localAngles.x += Random.Range(-0.1f, -0.1f);
        localAngles.x = Mathf.Clamp(localAngles.x, -0.5f, -0.5f);
        arsenalTransform.localEulerAngles = localAngles;

        while (tmpWaggleIndex == waggleIndex && localAngles.magnitude > 0.01f)
        {
            yield return 0;
            arsenalTransform.localEulerAngles = Vector3.Lerp(localAngles, Vector3.zero, Time.deltaTime * 2f);
        }
        // Only the newest waggle snaps the angles back to zero.
        if (tmpWaggleIndex == waggleIndex)
            arsenalTransform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Also ends any spin-up through Flameout and starts the camera return.
    /// </summary>
    public override void Recover()
    {
        base.Recover();

        StartCoroutine(Flameout());
        
        RecoverCamera();
    }

    private void RecoverCamera()
    {
        StartCoroutine(recoverCamera());
    }

    /// <summary>
    /// Angles are normalized with Util.NormlizeAnge before clamping. outside is only set when the
    /// pitch passes -crosshairJumpH.
    /// </summary>
    private Vector3 normlizeCamera(Vector3 angles, ref bool outside)
    {
        angles.x = Util.NormlizeAnge(angles.x);
        angles.y = Util.NormlizeAnge(angles.y);

        if (angles.x < -crosshairJumpH)
        {
            angles.x = -crosshairJumpH;
            outside = true;
        }
        angles.x = Mathf.Clamp(angles.x, -crosshairJumpH, crosshairJumpH);
        angles.y = Mathf.Clamp(angles.y, -crosshairJumpL * 0.5f, crosshairJumpL * 0.5f);
        // Yaw is kept inside a cone that narrows with pitch. Example: H 4, L 2, x -2, y 0.8 gives
        // 6.4 > 4, so y becomes -0.5, with its sign taken from x.
        if (Mathf.Abs(angles.y) * 2f * crosshairJumpH > Mathf.Abs(angles.x) * crosshairJumpL)
            angles.y = angles.x * crosshairJumpL / crosshairJumpH * 0.5f;

        return angles;
    }

    /// <summary>
    /// If the flash is already on, the earlier coroutine still owns it and will switch it off.
    /// </summary>
    private IEnumerator ShootEffects()
    {
        if (warrior.isUser)
        {
            shootVer++;
            StartCoroutine(ShakeCamera());
            StartCoroutine(WaggleTask());
            if (!Praparing && retractValid)
                StartCoroutine(RetractTask());
        }
        if (muzzleFlash != null && muzzleFlash.activeSelf)
            yield break;

        PlayEffects();
        yield return new WaitForSeconds(fireEffectTime);
        StopEffects();
    }

    /// <summary>
    /// Effects are started and stopped in the same call.
    /// </summary>
    private void ShootEffectVariety()
    {
        PlayEffects();
        shootVer++;
        StartCoroutine(WaggleTask());
        if (!Praparing && retractValid)
            StartCoroutine(RetractTask());
        StopEffects();
    }

    /// <summary>
    /// Copies the table row into fields and derives the limits and caches that the other methods
    /// depend on.
    /// </summary>
    protected override void Synch(int id)
    {
        base.Synch(id);

        data = GameData.instance.GetGun(id);
        actType = data.actType;
        shootType = data.shootType;
        shootSpeed = data.shootSpeed;
        // Saved before any sight change so that ShutSight can restore the base rate.
        gunShootGap = shootSpeed;
        shootPerFire = data.firePerShoot;
        if (shootPerFire < 1)
            shootPerFire = 1;
        shootInterval = data.shootInterval;
        bulletPerShoot = data.bulletPerShoot;
        if (bulletPerShoot < 1)
            bulletPerShoot = 1;
        shellJump = data.shellJump;

        // Example: 1 shot with 8 pellets gives 8, so both buffers hold 8 entries.
        harmPerFire = Mathf.Max(shootPerFire, bulletPerShoot);
        cachedAimRay = new Ray[harmPerFire];
        cachedBulletpoints = new Vector2[harmPerFire];

        speedDown = data.speedDown;
        drawSpeed = data.drawSpeed;

        minDistributionStand = data.minDistributionStand;
        minDistributionCrouch = data.minDistributionCrouch;
        minDistributionRun = data.minDistributionRun;
        minDistributionWalk = data.minDistributionWalk;
        minDistributionCrouchWalk = data.minDistributionCrouchWalk;
        minDistributionJump = data.minDistributionCrouchJump;

        distributionPlusPerBulletStand = data.distributionPlusPerBulletStand;
        distributionPlusPerBulletCrouch = data.distributionPlusPerBulletCrouch;
        distributionPlusPerBulletRun = data.distributionPlusPerBulletRun;
        distributionPlusPerBulletWalk = data.distributionPlusPerBulletWalk;
        distributionPlusPerBulletCrouchWalk = data.distributionPlusPerBulletCrouchWalk;
        distributionPlusPerBulletJump = data.distributionPlusPerBulletJump;

        maxDistributionStand = data.maxDistributionStand;
        maxDistributionCrouch = data.maxDistributionCrouch;
        maxDistributionRun = data.maxDistributionRun;
        maxDistributionWalk = data.maxDistributionWalk;
        maxDistributionCrouchWalk = data.maxDistributionCrouchWalk;
        maxDistributionJump = data.maxDistributionCrouchJump;

        distributionRecovery = data.distributionRecovery;

        grapeshotdistribution = data.grapeshotdistribution;

        crosshairJumpL = data.crosshairJumpL;
        crosshairJumpH = data.crosshairJumpH;
        cameraJumpX = data.cameraJumpX;
        cameraJumpY = data.cameraJumpY;
        cameraRecovery = data.cameraRecovery;

        hitRange = data.hitRange;
        clip = data.clip;
        ammo = data.ammo;
        vipAmmo = data.vipAmmo;
        sightID = data.sightID;

        recoil = data.recoil;
        maxRecoil = data.maxRecoil;
        recoilRecover = data.recoilRecover;
        // A non-positive value is replaced by 1.
        if (recoilRecover <= 0f)
            recoilRecover = 1f;

        retract = data.retract;
        retractMax = data.retractMax;
        retractSpeed = data.retractSpeed;
        retractRecover = data.retractRecover;
        retractKeep = data.retractKeep;
        retractValid = retract > 0f && retractMax >= retract &&
                       retractSpeed > 0f && retractRecover > 0f;

        var j = 0;
        // reloadSpeed must be a List<float> at runtime for the cast to succeed.
        reloadTimes = new float[data.reloadSpeed.Count];
        var iter = (List<float>)data.reloadSpeed;
        foreach (var time in iter)
            reloadTimes[j++] = time;

        reloadType = data.reloadType;
        fireEffectTime = 0.1f;
        // Example: interval 0.05 cuts the 0.1 effect to 0.05, so one flash ends before the next
        // shot.
        if (shootPerFire > 1 && fireEffectTime > shootInterval)
            fireEffectTime = shootInterval;

        shellDelay = data.shellDelay;
        shellPosY = data.shellPosY;
        shellPosZ = data.shellPosZ;

        fxtype = data.fx;
        // Example: suffix 3 becomes "03"; 0 or less gives an empty suffix.
        suffix = data.suffix > 0 ? new StringBuilder("0").Append(data.suffix).ToString() : string.Empty;
    }

    protected override void Initialize()
    {
        // Negative values act as "unset" and are replaced by the defaults below.
        base.Initialize();
        if (ammoid < 0) ammoid = 1000;
        if (ammoInClip < 0) ammoInClip = clip;
        if (ammoReserve < 0) ammoReserve = ammoTotalReserve;

        // A sightID of -1 means no sight component is added.
        if (sightID != -1)
        {
            var sight = gameObject.AddComponent<ASight>();
            sight.SynchData(sightID);
        }

        gunAudio = AGunAudio.GetGunAudio(id);

        if (!CurrentRoom.instance.isBlackMode)
            this.AttachFX(fxtype, warrior);

        SetMuzzleFlash(data.mf_fp, data.mf_tp);

        if (warrior.isUser)
        {
            var gain = BuffCounter.GainSubjoinGunBuff(warrior.roleid, warrior.RoleInfo.id);
            // Example: takeinAcc 20 gives 0.5 - 0.2 = 0.3; 40 or more hits the floor of 0.1.
            takeinRate = 0.5f - 0.01f * gain.takeinAcc;
            if (takeinRate < 0.1f) takeinRate = 0.1f;

            // Example: 10 + 5 + 0 gives 0.35. The times are scaled in place, so each Initialize
            // multiplies whatever Synch last stored.
            reloadRate = 0.5f - 0.01f * (gain.reloadAcc + TalentManager.ReloadAcc + BuffCounter.GainPvEGunBuff(warrior.roleid));
            if (reloadRate < 0.1f) reloadRate = 0.1f;
            for (var i = 0; i < reloadTimes.Length; i++)
            {
                reloadTimes[i] *= reloadRate;
            }

            var accuratyAcc = TalentManager.AccuratyAcc;
            if (accuratyAcc != 0)
            {
                // Example: accuracy 20 scales both camera kicks by 0.8.
                var times = accuratyAcc * 0.01f;
                cameraJumpX *= 1f - times;
                cameraJumpY *= 1f - times;
            }

            cameraTransform = Camera.main.transform;
            arsenalTransform = transform.parent;
        }
        else
        {
            // Other warriors use the unsuffixed animation names.
            suffix = string.Empty;
        }
    }

    public override void SetFxActive(bool active)
    {
        if (active)
            this.AttachFX(fxtype, warrior);
        else
        {
            for (int i = 0, iMax = fxObjs.Count; i < iMax; i++)
            {
                fxObjs[i].SetActive(false);
            }
        }
    }

    private void SetMuzzleFlash(int mf_fp, int mf_tp)
    {
        // Without a muzzle mount, no flash is attached.
        if (muzzleFlashTrans == null)
            return;

        if (warrior.isUser)
        {
            if (mf_fp > 0)
            {
                // The user gets the first-person flash prefab and others the third-person one; a
                // missing prototype is ignored.
                var prototype = ACache.GetPrototype(string.Format("MuzzleFlash_FP_{0}", mf_fp));
                if (prototype != null)
                {
                    var attached = Attach(muzzleFlashTrans,prototype);
                    NGUITools.SetLayer(attached, 9);
                }
            }
        }
        else
        {
            if (mf_tp > 0)
            {
                var prototype = ACache.GetPrototype(string.Format("MuzzleFlash_TP_{0}", mf_tp));
                if (prototype != null)
                {
                    Attach(muzzleFlashTrans, prototype);
                }
            }
        }
    }

    private static GameObject Attach(Transform trans, GameObject prototype)
    {
        // The copy is parented and its local pose is reset, so it sits exactly on the mount.
        var attach = (GameObject)Instantiate(prototype);

        var attachTrans = attach.transform;
        attachTrans.parent = trans;
        attachTrans.localPosition = Vector3.zero;
        attachTrans.localRotation = Quaternion.identity;
        attachTrans.localScale = Vector3.one;
        return attach;
    }

    public override void ReFull(bool all = true)
    {
        // Clearing the token and Reloading ends any reload still waiting.
        reloadIndex = 0;
        Reloading = false;
        WeaponAnimator.Idle();

        if (all)
            ammoInClip = clip;
        ammoReserve = ammoTotalReserve;
        Equipped(all);

        // If the clip is still empty after refilling, a normal reload is requested.
        if (surplusBullets < 1)
        {
            warrior.FillBullet();
        }
    }

    public override void ClipEmpty()
    {
        if (warrior.isUser)
        {
            warrior.Action((int)EAction.WeaponError);
        }
        PlayAudio(gunAudio.EmptyAudio);
    }

    public override void FillBulletBegin()
    {
        // The sight is closed with acc true before reloading, which skips the zoom-duration wait
        // and uses the short offset time.
        if (PrepareEnabled)
        {
            Prepare(false, true);
        }
        StartCoroutine(Reload());
    }

    public override void FillBulletStop(int count)
    {
        // A count of 0 or less ends the reload without loading anything.
        if (count <= 0)
        {
            FillBulletAbort(warrior.isUser);
            return;
        }

        ClipReloaded(count);
        // For others, the reload also ends once reserve is gone or the clip is full.
        if (!warrior.isUser)
        {
            if (ammoReserve <= 0 || IsClipFull)
                FillBulletAbort();
        }
    }

    protected void FillBulletAbort(bool force = false)
    {
        // Clearing the token makes the running Reload coroutine stop at its next check.
        Reloading = false;
        reloadIndex = 0;
        if (!warrior.isUser && warrior.alive)
            WeaponAnimator.Idle();
    }

    public override bool IsIdle()
    {
        // A user's type 3 reload still counts as idle, so firing can interrupt it between rounds.
        return !Firing && !TakeIning && (!Reloading || reloadType == 3 && warrior.isUser);
    }

    public override bool HasPrepare => Judger.IsSight3(sightID);

    public override bool Prepared => prepared && Judger.IsSight3(sightID);

    public override int PrepareType => PrepareEnabled ? Judger.SightType(sightID) : -1;

    /// <summary>
    /// The sight table's zoom is only used while scoped with a type 3 sight.
    /// </summary>
    public override float Zoom => Prepared ? GameData.instance.GetSight(sightID).zoom : 1;

    public override void Prepare(bool enable, bool acc = false)
    {
        // Does nothing without a sight or when the requested state is already set.
        if (sightID != -1 && PrepareEnabled != enable)
        {
            PrepareEnabled = enable;
            var sight = GetComponent<ASight>();
            if (sight)
            {
                if (enable)
                {
                    ++shutSightIndex;
                    StartCoroutine(OpenSight(sight));
                }
                else
                {
                    ++openSightIndex;
                    StartCoroutine(ShutSight(new SightOper(sight, acc)));
                }

                // Type 3 sights switch the telescope UI; other sights slide the model along z by
                // the configured offset.
                if (Judger.IsSight3(sightID))
                {
                    EventManager.Dispatch(Events.Sight_Telescope, enable);
                }
                else
                {
                    var offset = GameData.instance.GetOffset(AWeapon.Prototype(id));
                    if (offset != null)
                    {
                        // dir -1 moves toward offsetZ and 1 back to 0; acc uses a fixed 0.2 s.
                        StartCoroutine(Offseting(enable ? -1 : 1,
                            acc ? 0.2f : sight.zoomTime, offset.offsetZ));
                    }
                }
            }
        }
    }

    public override void Attack(object data = null)
    {
        if (warrior.isUser)
        {
            if (IsIdle())
            {
                // The first Attack of an actType 8 gun only starts Preheat; shots follow once
                // hasPreheat is set.
                if (NeedPreheat && !hasPreheat)
                {
                    if (!preheating)
                    {
                        preheating = true;
                        StartCoroutine(Preheat());
                    }
                    return;
                }
                StartCoroutine(FireTask());

                if (shootType == 3) Prepare(false, false);   //三发一次的需要在射击后退出准镜.
            }
        }
        else
        {
            // Other warriors fire one OneShot per received attack, using the stored parameters.
            attackParams = data;
            if (!IsClipEmpty)
            {
                // Makes the shot count as a first trigger, so its audio and animation play.
                shootSurplus = shootPerFire - 1;
                StartCoroutine(OneShot());
            }
        }
    }

    protected bool NeedPreheat => actType == 8;

    protected float preheatTime
    {
        get
        {
            // Computed once from the Fire_B clip length minus 0.03, then capped at 0.0002.
            if (_preheatTime < 0)
            {
                _preheatTime = WeaponAnimator.GetDuration("Fire_B") - 0.03f;
                if (_preheatTime > 0.0002f) _preheatTime = 0.0002f;
            }
            return _preheatTime;
        }
    }

    private IEnumerator Preheat()
    {
        var elapse = 0f;
        WeaponAnimator.PlayAction("Fire_B");
        // Counting stops if the component is disabled, which leaves hasPreheat false.
        while (enabled)
        {
            yield return 0;
            elapse += Time.deltaTime;
            if (elapse >= preheatTime)
            {
                hasPreheat = true;
                break;
            }
        }
        preheating = false;
    }

    private IEnumerator Flameout()
    {
        // Does nothing during a reload; otherwise it waits for Preheat to finish before playing
        // the wind-down.
        if (Reloading) yield break;
        while (preheating) yield return 0;   //等待预热脚本执行完毕.
        if(hasPreheat) 
        {
            hasPreheat = false;
            WeaponAnimator.PlayAction("Fire_E");
        }
    }

    public override bool IsClipFull => surplusBullets >= clip;

    public override bool IsClipEmpty => surplusBullets <= 0;

    //规范:
    //结束操作前, operating保持true, 保证不会又发生操作.
    //操作结束后应保证火力精度无误.
    //计时开始前应保证火力精度无误.

    private IEnumerator OpenSight(ASight sight)
    {
        // While operating is true, no other sight operation should start; the wait uses zoomTime.
        operating = true;
        var tmpIndex = ++openSightIndex;
        sight.Sight = true;
        yield return new WaitForSeconds(sight.zoomTime);
        if (tmpIndex == openSightIndex)
        {
            if (Judger.IsSight3(sightID))
                cachedTrans.GetChild(0).gameObject.SetActive(false);
            // Example: base gap 0.1 plus fireSpeedDown 0.05 gives 0.15 s between shots while
            // scoped.
            shootSpeed = gunShootGap + sight.fireSpeedDown;
            prepared = true;
        }
        operating = false;
    }

    /// <summary>
    /// prepared is cleared at once so that spread and zoom revert immediately; the zoom-duration
    /// wait is skipped when forced or when not yet scoped.
    /// </summary>
    private IEnumerator ShutSight(SightOper oper)
    {
        operating = false;

        var tmpIndex = ++shutSightIndex;
        var sighted = prepared;

        prepared = false;
        if (sighted && !oper.force)
            yield return new WaitForSeconds(oper.sight.zoomDuration);

        if (tmpIndex == shutSightIndex)
        {
            oper.sight.Sight = false;
            if (Judger.IsSight3(sightID))
                transform.GetChild(0).gameObject.SetActive(true);
            yield return new WaitForSeconds(oper.sight.zoomTime);
            // The fire rate is only restored if no newer shut started during the wait.
            if (tmpIndex == shutSightIndex)
                shootSpeed = gunShootGap;
        }
        operating = false;
    }

    /// <summary>
    /// Example: min -0.1, time 0.3, z -0.05 heading to 0 gives speed 0.333 per second over 0.15 s.
    /// The final snap lands exactly on dest.
    /// </summary>
    private IEnumerator Offseting(int dir, float time, float min)
    {
        var tmpIndex = ++offsetIndex;
        var dest = dir == -1 ? min : 0;
        var cachedtrans = transform;
        var localPosition = cachedtrans.localPosition;

        if (time > 0)
        {
            var speed = Mathf.Abs(min) / time;
            time = Mathf.Abs((localPosition.z - dest) * time / min);
            while (tmpIndex == offsetIndex && time > 0)
            {
                yield return 0;
                time -= Time.deltaTime;
                localPosition = cachedtrans.localPosition;
                localPosition.z += speed * Time.deltaTime * dir;
                localPosition.z = Mathf.Clamp(localPosition.z, min, 0);
                cachedtrans.localPosition = localPosition;
            }
        }

        if (tmpIndex == offsetIndex)
        {
            localPosition.z = dest;
            cachedtrans.localPosition = localPosition;
        }
    }

    //属性观察.
    public override float DistributionMin
    {
        // Scoped: moving stances double their minimum and still stances return 0. Unscoped: the
        // order is jump, crouch, run, walk, then stand.
        get
        {
            if (Prepared)
            {
                if (warrior.jumping)
                    return minDistributionJump * 2f;
                if (warrior.action == EAction.Run)
                    return minDistributionRun * 2f;
                if (warrior.action == EAction.Walk)
                    return (warrior.crouching ? minDistributionCrouchWalk : minDistributionWalk) * 2f;
                return 0;
            }
            else
            {
                if (warrior.jumping)
                    return minDistributionJump;
                if (warrior.crouching)
                    return warrior.action == EAction.Walk ? minDistributionCrouchWalk : minDistributionCrouch;
                if (warrior.action == EAction.Run)
                    return minDistributionRun;
                if (warrior.action == EAction.Walk)
                    return minDistributionWalk;
                return minDistributionStand;
            }
        }
    }

    public override float DistributionMax
    {
        // Unscoped, the same stance order as DistributionMin is used, but reading the max fields.
        get
        {
            if (Prepared)
            {
                if (warrior.jumping)
                    return minDistributionJump * 2f;
                if (warrior.action == EAction.Run)
                    return minDistributionRun * 2f;
                if (warrior.action == EAction.Walk)
                    return (warrior.crouching ? minDistributionCrouchWalk : minDistributionWalk) * 2f;
                return 0;
            }
            else
            {
                if (warrior.jumping)
                    return maxDistributionJump;
                if (warrior.crouching)
                    return warrior.action == EAction.Walk ? maxDistributionCrouchWalk : maxDistributionCrouch;
                if (warrior.action == EAction.Run)
                    return maxDistributionRun;
                if (warrior.action == EAction.Walk)
                    return maxDistributionWalk;
                return maxDistributionStand;
            }
        }
    }

    public override float DistributionPlus
    {
        // Scoped fire adds no per-bullet spread.
        get
        {
            if (Prepared)
                return 0;
            else
            {
                if (warrior.jumping)
                    return distributionPlusPerBulletJump;
                if (warrior.crouching)
                    return warrior.action == EAction.Walk ? distributionPlusPerBulletCrouchWalk : distributionPlusPerBulletCrouch;
                if (warrior.action == EAction.Run)
                    return distributionPlusPerBulletRun;
                if (warrior.action == EAction.Walk)
                    return distributionPlusPerBulletWalk;
                return distributionPlusPerBulletStand;
            }
        }
    }

    public override float DistributionRecovery => distributionRecovery;

    public override float SpeedDown => speedDown;

    /// <summary>
    /// Reflects shootSpeed, so it includes any sight slowdown.
    /// </summary>
    public override float ShootFreq => shootSpeed;

    private Vector2 GetDistribution()
    {
        // Random point in a disk of radius ACrosshair.sight - 2, e.g. a value of 12 gives offsets
        // up to 10 screen units.
        return Random.insideUnitCircle*(ACrosshair.sight - 2);
    }

    private Vector3 ShakeLookAt()
    {
        // Pitch kick of -cameraJumpY; the yaw kick of cameraJumpX has its sign chosen by
        // Util.Alternative(-1, 1).
        return new Vector3(-cameraJumpY, cameraJumpX * Util.Alternative(-1, 1));
    }

    private void GenerateAmmo(Ray ray, float range)
    {
        // No tracer is spawned in dark mode.
        if (client.DataPool.IsDarkMode)
            return;
        var origin = ray.origin;
        // For the user, the tracer starts 0.15 along the ray instead of at the camera.
        if (warrior.isUser)
            origin = ray.GetPoint(0.15f);
        AAmmo.Trigger(range, origin, ray.direction, firePoint.position, warrior.isUser, ShopState);
    }

    /// <summary>
    /// Looks up Attack on AGun by name through reflection and asks for its function pointer.
    /// </summary>
    public static void Warmup()
    {
        var methodInfo = typeof(AGun).GetMethod("Attack");
        methodInfo.MethodHandle.GetFunctionPointer();   //提前JIT编译.
    }
}
