/*
 * The abstract base for weapons held by a warrior. It binds the weapon to its host, tracks the
 * take-in, fire and reload states, drives the muzzle flash, light, smoke and sound, and turns
 * raycast hits into TargetHit records. Attach is the entry point: it runs Synch, SetPlayer,
 * SetAmmo and ResetWeapon in that order, and ResetWeapon ends by starting the TakeIn coroutine.
 * Attack sends the user's warrior to FireTask and other warriors to OneShot, both virtual
 * coroutines for subclasses to fill. Many tuning values are virtual properties with defaults that
 * subclasses override.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using com.syvanex.gclient;

/// <summary>
/// Only InnerUse changes behaviour here: PlayEffects skips the muzzle flash object for it.
/// </summary>
public enum MuzzleFlashType
{
    InnerUse,
    OuterUse,
    Type_1,
    Type_2,
}
public abstract class AWeapon : AObject
{

    public int actType = 1;
    public int shootType = 3;
    public abstract float ShootFreq { get; }

    public AnimationAct WeaponAnimator { get; private set; }
    public virtual void SetFxActive(bool active) { }

    /// <summary>
    /// Each state flag is kept in a counter whose lowest bit is its value, so 0 means false, 1 true
    /// and 2 false again. A real change adds one, and setting the same value again leaves the
    /// counter alone.
    /// </summary>
    private int takeIningInt;
    public bool TakeIning
    {
        get { return (takeIningInt & 1) != 0; }
        protected set
        {
            var old = (takeIningInt & 1) != 0;
            if (old == value) return;
            takeIningInt += 1;
        }
    }

    private int firingInt;
    public bool Firing
    {
        get { return (firingInt & 1) != 0; }
        protected set
        {
            var old = (firingInt & 1) != 0;
            if (old == value) return;
            firingInt += 1;
        }
    }

    private int reloadingInt;
    public bool Reloading
    {
        get { return (reloadingInt & 1) != 0; }
        protected set
        {
            var old = (reloadingInt & 1) != 0;
            if (old == value) return;
            reloadingInt += 1;
        }
    }
    protected bool ShopState
    {
        get
        {
            // This is true once an ammo id other than -1 or 900000 is set, and it selects the cart
            // color for the muzzle flash.
            return _ammoid != -1 && _ammoid != 900000;
        }
    }
    public MuzzleFlashType muzzleFlashType;
    protected Warrior warrior;
    protected object attackParams;
    protected Transform firePoint;
    public void Attach(Warrior host, int weaponid, int idammo, int reserve, int inClip)
    {
        Synch(weaponid);
        SetPlayer(host);
        if (shotLight != null)
        {
            // The user's weapon, or one with no warrior, lights 10 units and others light 3;
            // shotLight is non-null only in black mode, as set in Awake.
            shotLight.range = warrior == null || warrior.isUser ? 10 : 3;
        }
        SetAmmo(idammo, reserve, inClip);
        // ResetWeapon reads warrior.isUser, so it must run after SetPlayer has bound the host.
        ResetWeapon();
    }

    public virtual void Recover() { }
    public virtual void ClipEmpty() { }
    public virtual void FillBulletBegin() { }
    public virtual void FillBulletStop(int times) { }
    public virtual void ReFull(bool all = true) { }
    /// <summary>
    /// A weapon counts as idle only when it is not firing, reloading or taking in; Attack starts a
    /// shot only then.
    /// </summary>
    public virtual bool IsIdle() { return !Firing && !Reloading && !TakeIning; }
    public virtual bool IsClipFull { get { return true; } }
    /// <summary>
    /// 是否弹药销毁
    /// </summary>
    public virtual bool IsReserveEmpty { get { return ammoReserve <= 0; } }
    /// <summary>
    /// 是否弹匣为空
    /// </summary>
    public virtual bool IsClipEmpty
    {
        get { return false; }
    }
    public bool PrepareEnabled { get; protected set; }
    /// <summary>
    /// This is true while a prepare action is running or after it has finished.
    /// </summary>
    public bool Praparing { get { return operating || prepared; } }
    /// <summary>
    /// 准备动作的类型
    /// </summary>
    public virtual int PrepareType { get { return -1; } }
    public virtual float Zoom { get { return 1; } }

    public virtual bool HasPrepare { get { return false; } }

    public virtual bool Prepared { get { return prepared; } }
    public virtual void Prepare(bool enable, bool acc = false)
    { }
    protected bool operating;
    protected bool prepared;
    public virtual float ReloadGap { get { return 0; } }
    protected System.Collections.Generic.List<TargetHit> cachedTargetHits = new System.Collections.Generic.List<TargetHit>(3);
    protected float _takeTime = -1;

    protected float takeTime
    {
        get
        {
            if (_takeTime < 0)
            {
                // The take-in duration is read from the animator once and cached, capped at 2
                // seconds; a negative value means it has not been read yet. It needs
                // WeaponAnimator, so it is valid only after SetPlayer.
                _takeTime = WeaponAnimator.GetDuration("TakeIn");
                if (_takeTime > 2f)
                    _takeTime = 2f;
            }
            return _takeTime;
        }
    }

    protected float _fireTime = -1;

    protected float fireTime
    {
        get
        {
            if (_fireTime < 0)
            {
                // The fire duration is cached in the same way: read once and capped at 2 seconds.
                _fireTime = WeaponAnimator.GetDuration("Fire");
                if (_fireTime > 2f)
                    _fireTime = 2f;
            }
            return _fireTime;
        }
    }

    public virtual float FireTime { get { return fireTime; } }
    #region fire
    public virtual int fireIndex { get; protected set; }
    public override void Attack(object data = null)
    {
        if (warrior.isUser)
        {
            if (IsIdle())
            {
                StartCoroutine(FireTask());
            }
        }
        else
        {
            // Other warriors keep the attack data in attackParams and fire one shot only when the
            // clip is not empty, which by default it never is.
            attackParams = data;
            if (IsIdle() && !IsClipEmpty)
            {
                StartCoroutine(OneShot());
            }
        }
    }
    protected virtual IEnumerator TakeIn()
    {
        yield return 0;
    }
    public virtual IEnumerator FireTask()
    {
        yield return 0;
    }
    protected virtual IEnumerator OneShot()
    {
        yield return 0;
    }
    #endregion

    #region 初始化相关
    protected void SetPlayer(Warrior attachedWarrior)
    {
        // Binding the same warrior again is skipped, so the animator lookup and the WeaponSwitched
        // broadcast run once per host.
        if (warrior == attachedWarrior)
        {
            return;
        }
        warrior = attachedWarrior;
        // The user's weapon uses the animator on the weapon object itself; for other warriors the
        // animator sits on the warrior.
        WeaponAnimator = warrior.isUser ? GetComponent<AnimationAct>() : warrior.GetComponent<AnimationAct>();
        WeaponAnimator.SetPlayer(warrior);
        // DontRequireReceiver lets the broadcast pass objects that have no WeaponSwitched handler.
        warrior.BroadcastMessage("WeaponSwitched", this, SendMessageOptions.DontRequireReceiver);
    }

    protected Transform cachedTrans;
    [HideInInspector]
    protected int _ammoid = -1;
    [HideInInspector]
    public int ammoReserve = -1;      //弹药

    [HideInInspector]
    public int ammoInClip = -1;        //弹匣

    #region 特效相关
    protected GameObject muzzleFlash;
    protected Renderer muzzleRender;
    protected Transform muzzleFlashTrans;
    protected Light shotLight;
    protected ParticleEmitter shotsmoke;
    private GameObject cachedGo;
    protected readonly System.Collections.Generic.List<GameObject> fxObjs = new System.Collections.Generic.List<GameObject>();
    protected virtual void SetAmmo(int idammo, int reserve = -1, int inClip = -1)
    {
        ammoid = idammo;
        ammoInClip = inClip;
        ammoReserve = reserve;
    }
    public virtual int ammoid
    {
        get { return _ammoid; }
        set { _ammoid = value; }
    }
    protected virtual void Initialize() { }

    protected void AttachFX(System.Collections.Generic.IList<int> fxtype, Warrior player)
    {
        if (fxtype != null)
        {
            // Types and fx objects are paired by index up to the shorter list; extra entries on
            // either side are ignored.
            for (int i = 0, count = Mathf.Min(fxtype.Count, fxObjs.Count); i < count; i++)
            {
                AttachFX(fxObjs[i], fxtype[i], player);
            }
        }
    }
    protected static void AttachFX(GameObject fx, int fxtype, Warrior player)
    {
        if (fx != null)
        {
            // An fx object is shown only for a nonzero type, and never in dark mode or for side 2
            // in game mode 14.
            bool active = fxtype != 0 && !(client.DataPool.IsDarkMode ||
                                            (
                                                CurrentRoom.instance.gamemode == 14 &&
                                                player.side == 2));
            fx.SetActive(active);
            if (active)
            {
                var fxTransform = fx.transform;
                // The type also counts children: type 2 on an fx with four children turns children
                // 0 and 1 on and children 2 and 3 off. A type larger than the child count turns
                // them all on.
                var count = Mathf.Min(fxtype, fxTransform.childCount);
                var q = 0;
                for (; q < count; ++q)
                {
                    fxTransform.GetChild(q).gameObject.SetActive(true);
                }
                for (; q < fxTransform.childCount; ++q)
                {
                    fxTransform.GetChild(q).gameObject.SetActive(false);
                }
            }
        }
    }
    #endregion
    protected virtual void ResetWeapon()
    {
        TakeIning = false;
        Reloading = false;
        Firing = false;
        operating = prepared = false;
        PrepareEnabled = false;
        Initialize();
        // The muzzle flash moves to layer 9 only for the user's weapon.
        if (muzzleFlash != null && warrior.isUser)
        {
            NGUITools.SetLayer(muzzleFlash, 9);
        }

        // StopEffects returns at once unless effects are showing.
        StopEffects();

        StartCoroutine(TakeIn());
    }
    protected override void Awake()
    {
        cachedTrans = transform;
        cachedGo = gameObject;

        cachedGo.AddComponent<ShaderFilter>();

        //重要属性
        var effTrans = Util.FindChildrenRecursive(cachedTrans, "Effets", false);
        if (effTrans != null)
        {
            firePoint = effTrans.Find("FirePoint");

            var pointLight = effTrans.Find("Point light");
            shotLight = pointLight != null ? pointLight.light : null;

            muzzleFlashTrans = effTrans.Find("MuzzleFlash");
            if (muzzleFlashTrans != null)
            {
                muzzleFlash = muzzleFlashTrans.gameObject;
                muzzleRender = muzzleFlashTrans.childCount > 0 ? muzzleFlashTrans.GetChild(0).GetComponent<Renderer>() : null;
            }
            else
            {
                muzzleFlash = null;
                muzzleRender = null;
            }

            muzzleFlash = muzzleFlashTrans != null ? muzzleFlashTrans.gameObject : null;

            pointLight = effTrans.Find("Smoke");
            shotsmoke = pointLight != null ? pointLight.particleEmitter : null;
        }

        // Without a FirePoint child, the weapon's own transform serves as the origin.
        if (firePoint == null)
        {
            firePoint = transform;
        }

        if (shotLight != null)
        {
            // The value 65535 sets bits 0 to 15, so the light reaches the first 16 layers. Outside
            // black mode the light reference is dropped and no shot light is used.
            if (CurrentRoom.instance.isBlackMode)
            {
                shotLight.type = LightType.Point;
                shotLight.range = 6f;
                shotLight.intensity = 6f;
                shotLight.cullingMask = 65535;
            }
            else
            {
                shotLight = null;
            }
        }

        var waeponfx = Util.FindChildrenRecursive(cachedTrans, "FX", false);
        if (waeponfx != null)
        {
            fxObjs.Add(waeponfx.gameObject);
            waeponfx.gameObject.SetActive(false);
        }
        // After FX, the children FX2 to FX5 are collected in order, so fxObjs index i pairs with
        // fxtype[i] in AttachFX. A missing name shifts the later objects down one index.
        for (int i = 2; i <= 5; i++)
        {
            waeponfx = Util.FindChildrenRecursive(cachedTrans, new StringBuilder("FX").Append(i).ToString(), false);
            if (waeponfx != null)
            {
                fxObjs.Add(waeponfx.gameObject);
                waeponfx.gameObject.SetActive(false);
            }
        }
    }

    protected virtual void OnEnable()
    {
        // This picks up a renderer from a child added after Awake, such as the copy that
        // AttachMuzzleFlash parents under the flash.
        if (muzzleRender == null && muzzleFlashTrans != null && muzzleFlashTrans.childCount > 0)
        {
            muzzleRender = muzzleFlashTrans.GetChild(0).GetComponent<Renderer>();
        }
    }

    public IEnumerator Start()
    {
        // The shot light turns off 0.15 seconds after start.
        yield return new WaitForSeconds(.15f);
        if (shotLight != null)
        {
            shotLight.enabled = false;
        }
    }

    private GameObject _muzzleFlashObj;
    public void AttachMuzzleFlash(GameObject muzzleFlashPrototype)
    {
        // At most one prototype copy is attached per weapon, and only when a muzzle flash object
        // exists.
        if (muzzleFlash != null && _muzzleFlashObj == null)
        {
            _muzzleFlashObj = Instantiate(muzzleFlashPrototype) as GameObject;
            var trans = _muzzleFlashObj.transform;
            trans.parent = muzzleFlash.transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
        }
    }

    protected override void PlayEffects()
    {
        showingEffect = true;
        // Coloring, spinning and showing the flash are all skipped for InnerUse or when there is
        // no muzzle flash.
        if (muzzleFlashType != MuzzleFlashType.InnerUse && muzzleFlash != null)
        {
            var muzzlecolor = ShopState ? Colors.AmmoCart : Colors.AmmoNormal;
            if (muzzleRender != null)
            {
                foreach (var mtr in muzzleRender.sharedMaterials)
                {
                    mtr.color = muzzlecolor;
                }
            }
            // A random spin about the flash's local z axis makes each shot look different.
            muzzleFlashTrans.Rotate(Vector3.forward, UnityEngine.Random.Range(0f, 360f), Space.Self);
            muzzleFlash.SetActive(true);
        }


        if (shotLight != null)
        {
            shotLight.enabled = true;
        }
        if (shotsmoke != null)
        {
            // Old smoke is cleared so each shot shows a single fresh particle.
            shotsmoke.ClearParticles();
            shotsmoke.Emit(1);
        }
    }
    bool showingEffect;
    protected override void StopEffects()
    {
        if (!showingEffect)
        {
            return;
        }
        showingEffect = false;

        if (muzzleFlash != null)
        {
            muzzleFlash.SetActive(false);
        }

        if (shotLight != null)
        {
            shotLight.enabled = false;
        }

        if (shotsmoke != null)
        {
            shotsmoke.emit = false;
        }
    }
    protected virtual void PlayAudio(AudioArg arg, bool shared = false, float acc = 1)
    {
        if (arg == null || arg.clip == null)
        {
            return;
        }
        var isNpc = warrior != null && !warrior.isUser;
        // Shared playback goes through AudioManager on this object and needs an AudioSource on it;
        // otherwise the sound plays at the weapon's position through Level. In both cases the NPC
        // flag is set for warriors that are not the user.
        if (shared && audio)
        {
            AudioManager.PlayAudio(gameObject, arg.clip, arg.loop, arg.volume, true, isNpc);
        }
        else if (Level.Instance != null && transform != null)
        {
            Level.Instance.PlayAudio(arg, transform.position, acc, isNpc);
        }
    }
    #endregion

    public virtual float DistributionMin
    {
        get
        {
            return 5f;
        }
    }
    public virtual float DistributionMax
    {
        get
        {
            return 5f;
        }
    }
    /// <summary>
    /// 射击延时增加的准心扩大的关系
    /// </summary>
    public virtual float DistributionPlus
    {
        get { return 0f; }
    }
    /// <summary>
    /// 准心回复所用的时间
    /// </summary>
    public virtual float DistributionRecovery
    {
        get
        {
            return 10f;
        }
    }
    /// <summary>
    /// 射击开枪是否会导致减速，减速比
    /// </summary>
    public virtual float SpeedDown
    {
        get
        {
            return 0f;
        }
    }
    /// <summary>
    /// 火箭筒命中间隔
    /// </summary>
    public virtual float HitGap
    {
        get
        {
            return 0f;
        }
    }
    public virtual float Range
    {
        get
        {
            return 1000f;
        }
    }
    public virtual float FanAngle
    {
        get
        {
            return 0f;
        }
    }
    #region util
    public static int Prototype(int id)
    {
        var item = GameData.instance.getItem(id);
        if (item != null)
        {
            int prototype = ResearchData.GetPrototype(item.modelType);
            if (prototype != -1)
            {
                return prototype;
            }
        }
        // When research data gives no prototype, the last digit is brought down to 1. Example:
        // 1234 becomes 1231, while 1230 and 1231 stay unchanged.
        int idover = id % 10;
        if (idover > 1 && idover != 0)
        {
            id = id / 10 * 10 + 1;
        }
        return id;
    }

    protected bool IsTpsController(RaycastHit hit)
    {
        return warrior.isUser && hit.collider is CharacterController;
    }
    protected bool IsSelfHit(RaycastHit hit)
    {
        return NGUITools.IsChild(hit.collider.transform, cachedTrans);
    }
    public static bool IsIgnoreLayer(RaycastHit hit)
    {
        int layer = hit.collider.gameObject.layer;
        return layer == 16 || layer == 2 || layer == 9 || 13 == layer;
    }

    /// <summary>
    /// Returns null for a hit outside the hit layers when forceLayer is set, on the user's
    /// character controller, or on this weapon itself. It also returns null when the hit object's
    /// root has no living Antiknock on a side not similar to the shooter's.
    /// </summary>
    protected TargetHit Hit(RaycastHit hit, float extra = 0, bool forceLayer = true)
    {
        if (forceLayer && !Config.IsHitLayer(hit.collider.gameObject.layer))
        {
            return null;
        }
        if (IsTpsController(hit))
        {
            return null;
        }
        if (IsSelfHit(hit))
        {
            return null;
        }
        var obj = hit.collider.gameObject;
        var rootObject = NGUITools.GetRoot(obj);
        var role = rootObject.GetComponent<Antiknock>();
        if (role && role.alive &&
            !Util.IsSimilar(warrior.side, role.side))
        {
            var v1 = hit.distance + extra;
            var part = APenetrator.Part(obj.name);
            var trans = role.trans;
            var v2 = trans.position;
            // The hit point is stored relative to the target's position. Example: a target at (10,
            // 0, 0) hit at (10, 1.5, 0) gives (0, 1.5, 0), and the distance includes the extra
            // value.
            var v3 = hit.point - trans.position;
            return new TargetHit(role.roleid, v1, part, v3.toBean(), v2.toBean());
        }
        return null;
    }
    #endregion
}
