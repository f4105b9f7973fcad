/*
 * Configures and plays legacy Unity Animation clips for a character in one of two modes:
 * third-person when a Warrior sits on the same object, or first-person using the Animation on the
 * first child. Awake picks the mode. The third-person path sets layers, wrap modes, spine masks
 * and additive blending in InitializeTpsAnimation, which Locomation calls again after each weapon
 * clip swap; the first-person path is set up when SetPlayer is called. Public action methods map a
 * base clip name through ActionName, which may add a C4 suffix, and then go through Play, which
 * can rescale clip speed to a requested duration. Movement is not played here; it is pushed to
 * Locomation as a weapon type and a crouch flag.
 */
using System.Text;
using UnityEngine;

public class AnimationAct : MonoBehaviour 
{
	private const string SpineRoute = "Bip01 Spine1";
	
	private const string ChestRoute = "Bip01 Neck";
	
	/// <summary>
	/// Full hierarchy paths for Transform.Find, which needs every parent step spelled out from this
	/// object's transform, unlike the recursive search used for the spine and neck.
	/// </summary>
	private const string ClavicleLRoute = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 L Clavicle";
	
	private const string ClavicleRRoute = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle";

	private const string SubDummy01 = "Sub_Dummy01";
	
	/// <summary>
	/// Legacy Animation layers: a higher layer takes precedence, so hits on layer 3 override firing
	/// and reloading on layer 2, which override jumps on layer 1 and base locomotion on layer 0.
	/// </summary>
	private const int Layer_1 = 1;
	
	private const int Layer_2 = 2;
	
	private const int Layer_3 = 3;

    private readonly string[] surfixes = new string[] { "_S", "_L", "_G", "_K", "_C4", "_M", "_V", "_A", "_MG", string.Empty, "DLK" };

    /// <summary>
    /// Sibling component that receives the weapon type and crouch flag; when it is absent,
    /// locomotion updates are skipped.
    /// </summary>
    private Locomation locamation;
	
	protected Animation anim;
	
	/// <summary>
	/// When false, spine and chest are cleared right after lookup, so no clip gets an upper-body
	/// mask and upper-body clips play over the whole skeleton.
	/// </summary>
	public bool mixing = true;
            
    /// <summary>
    /// Gates both the spine mask and additive blending for Fire, Fire02 and clips set up through
    /// Blend; other clips still get the spine mask.
    /// </summary>
    public bool mix_fire = true;
	
	private Warrior player;

    private Transform trans;
	
	private Transform spine;
	
	private Transform chest;
	
	private Transform clavicleL;
	
	private Transform clavicleR;
	
	/// <summary>
	/// Set only in Awake when a Warrior is found; it selects locomotion-driven third-person
	/// playback over the first-person clip setup done in SetPlayer.
	/// </summary>
	private bool isTps;

    /// <summary>
    /// Raw view pitch in degrees, read as 0..360; the Pitch property turns it into a clamped signed
    /// angle.
    /// </summary>
    public float pitch;

    private Transform dummy01;
	
	/// <summary>
	/// True once a Fire02 state has been configured; without it Fire(int) falls back to the plain
	/// Fire clip.
	/// </summary>
	private bool hasFire02;

    private string AIdle
    {
        get
        {
            return this.ActionName("Idle");
        }
    }

    private string AFire
    {
        get
        {
            return this.ActionName("Fire");
        }
    }

    private string AFire2
    {
        get
        {
            return this.ActionName("Fire02");
        }
    }

    private string ATakeIn
    {
        get
        {
            return this.ActionName("TakeIn");
        }
    }

    private string AReload
    {
        get
        {
            return this.ActionName("Reload");
        }
    }

    private string AWait
    {
        get
        {
            return this.ActionName("Wait");
        }
    }

    private string ASkill
    {
        get
        {
            return this.ActionName("Skill");
        }
    }

    private string AHit
    {
        get
        {
            return this.ActionName("Hit");
        }
    }

    private string AHitBR
    {
        get
        {
            return this.ActionName("HitBR");
        }
    }

    private string AHitFL
    {
        get
        {
            return this.ActionName("HitFL");
        }
    }

    /// <summary>
    /// Appends the suffix before ActionName runs, e.g. ("Reload", "_S") gives "Reload_S", or
    /// "Reload_S_C4" for a non-user, non-zombie player holding a weapon of act type 4.
    /// </summary>
    private string Siffux(string actname, string suff)
    {
        StringBuilder stringBuilder = new StringBuilder(actname);
        stringBuilder.Append(suff);
        return this.ActionName(stringBuilder.ToString());
    }

    /// <summary>
    /// Users and zombies get the name unchanged; for others the only change is a "_C4" suffix when
    /// the held weapon's act type is 4, so "Idle" becomes "Idle_C4". player must be set before this
    /// is called.
    /// </summary>
    private string ActionName(string name)
    {
        if (this.player.isUser || this.player.isZombie)
        {
            return name;
        }
        if (this.player.weapon != null)
        {
            int actType = this.player.weapon.actType;
            if (actType != 4)
            {
            }
            else
            {
                return name + "_C4";
            }
        }
        return name;
    }
    
    /// <summary>
    /// Last clip name started by the first-person Idle; no other play path updates it.
    /// </summary>
    public string actionName { get; private set; }

	private int ActType
	{
		get
		{
			// -1 when there is no player or no weapon, which ActToWeapon maps to WeaponType.None
			// for a non-zombie.
			return (!(this.player != null) || !(this.player.weapon != null)) ? -1 : this.player.weapon.actType;
		}
	}

    public AnimationAct()
    {

    }
	
	/// <summary>
	/// A Warrior on the same object marks this instance as third-person and configures it at once;
	/// without one, the component waits for SetPlayer to configure first-person clips.
	/// </summary>
	public void Awake ()
	{
		this.player = base.GetComponent<Warrior>();
		this.locamation = base.GetComponent<Locomation>();
		this.trans = base.transform;
		if (this.player != null)
		{
			this.isTps = true;
			this.InitializeTpsAnimation();
		}
	}

    public void Start()
    {
        if (this.isTps)
        {
            // Applies the current animation state to the skeleton once, so the character is posed
            // before its first update.
            base.animation.Sample();
        }
    }

	/// <summary>
	/// The first call caches the Animation, finds the bones and sets up only the C4 clips. Every
	/// later call skips the bone lookup and configures the remaining clips, which Locomation adds
	/// after a weapon change before calling this again. Absent clips are skipped, so a partial clip
	/// set is accepted.
	/// </summary>
	internal void InitializeTpsAnimation ()
	{
		if (this.anim == null)
		{
			this.anim = base.animation;
			this.spine = Util.FindChildrenRecursive(base.transform, "Bip01 Spine1", false);
            this.chest = Util.FindChildrenRecursive(base.transform, "Bip01 Neck", false);
            if (!this.mixing)
            {
                // Clearing both bones makes every later spine check fail, so no clip is masked.
                this.spine = (this.chest = null);
            }
			this.clavicleL = base.transform.Find(AnimationAct.ClavicleLRoute);
			this.clavicleR = base.transform.Find(AnimationAct.ClavicleRRoute);
			this.dummy01 = Util.FindChildrenRecursive(base.transform, AnimationAct.SubDummy01, false);
			AnimationState plantC4State = this.anim["Plant_C4"];
            if (plantC4State != null)
            {
                plantC4State.layer = AnimationAct.Layer_2;
                plantC4State.wrapMode = WrapMode.Loop;
                if (this.spine != null)
                {
                    // With recurse true the clip drives only the spine and its descendants,
                    // leaving the legs to locomotion.
                    plantC4State.AddMixingTransform(this.spine, true);
                }
            }
            AnimationState putC4State = this.anim["Put_C4"];
            if (putC4State != null)
            {
                putC4State.layer = AnimationAct.Layer_2;
                putC4State.wrapMode = WrapMode.Once;
                if (this.spine != null)
                {
                    putC4State.AddMixingTransform(this.spine, true);
                }
            }
		}
		else
		{
			AnimationState takeInState = this.anim["TakeIn"];
			if (takeInState != null)
			{
				takeInState.layer = AnimationAct.Layer_2;
                takeInState.wrapMode = WrapMode.Once;
                if (this.spine != null)
                {
                    takeInState.AddMixingTransform(this.spine, true);
                }
			}
			AnimationState fireState = this.anim["Fire"];
			if (fireState != null)
			{
				fireState.layer = AnimationAct.Layer_2;
                fireState.wrapMode = WrapMode.Once;
                if (this.mix_fire)
                {
                    if (this.spine != null)
                    {
                        fireState.AddMixingTransform(this.spine, true);
                    }
                    // Additive blending adds the recoil on top of the pose from other playing
                    // states instead of replacing it.
                    fireState.blendMode = AnimationBlendMode.Additive;
                }
			}
			AnimationState reloadState = this.anim["Reload"];
			if (reloadState != null)
			{
				reloadState.layer = AnimationAct.Layer_2;
                reloadState.wrapMode = WrapMode.Loop;
                if (this.spine != null)
                {
                    reloadState.AddMixingTransform(this.spine, true);
                }
			}
			AnimationState hitState = this.anim["Hit"];
			if (hitState != null)
			{
                if (this.spine != null)
                {
                    hitState.AddMixingTransform(this.spine, true);
                }
				hitState.layer = AnimationAct.Layer_3;
			}
			AnimationState fire02State = this.anim["Fire02"];
			if (fire02State != null)
			{
				this.hasFire02 = true;
				fire02State.layer = AnimationAct.Layer_2;
                fire02State.wrapMode = WrapMode.Once;
                if (this.mix_fire)
                {
                    if (this.spine != null)
                    {
                        fire02State.AddMixingTransform(this.spine, true);
                    }
                    fire02State.blendMode = AnimationBlendMode.Additive;
                }
			}
            this.Blend("Fire_1_Ready", AnimationAct.Layer_2, WrapMode.Once, AnimationBlendMode.Additive);
            this.Blend("Fire_1", AnimationAct.Layer_2, WrapMode.Once, AnimationBlendMode.Additive);
            this.Blend("Fire_2_Ready", AnimationAct.Layer_2, WrapMode.Once, AnimationBlendMode.Additive);
            this.Blend("Fire_2", AnimationAct.Layer_2, WrapMode.Once, AnimationBlendMode.Additive);
            AnimationState jumpUpState = this.anim["JumpUp"];
            if (jumpUpState != null)
            {
                jumpUpState.layer = AnimationAct.Layer_1;
                // ClampForever holds the last jump-up frame until JumpFinish stops it.
                jumpUpState.wrapMode = WrapMode.ClampForever;
            }
            AnimationState jumpDownState = this.anim["JumpDown"];
            if (jumpDownState != null)
            {
                jumpDownState.layer = AnimationAct.Layer_1;
                jumpDownState.wrapMode = WrapMode.Once;
            }
			hitState = this.anim["HitBR"];
			if (hitState != null)
			{
                if (this.spine != null)
                {
                    hitState.AddMixingTransform(this.spine, true);
                }
				hitState.layer = AnimationAct.Layer_3;
			}
			hitState = this.anim["HitFL"];
			if (hitState != null)
			{
                if (this.spine != null)
                {
                    hitState.AddMixingTransform(this.spine, true);
                }
				hitState.layer = AnimationAct.Layer_3;
			}
			if (this.dummy01 != null)
			{
				AnimationState decadeState = this.anim["Decade"];
                if (decadeState != null)
                {
                    decadeState.AddMixingTransform(this.dummy01, true);
                    // Layer 4 puts this dummy-only clip above layers 1 to 3; it is started and
                    // looped here, independently of the action calls.
                    decadeState.layer = AnimationAct.Layer_2 + 2;
                    decadeState.wrapMode = WrapMode.Loop;
                    this.anim.Play("Decade");
                }
			}
			AnimationState shieldOffState = this.anim["ShieldOff"];
			if (shieldOffState != null)
			{
                if (this.spine != null)
                {
                    shieldOffState.AddMixingTransform(this.spine, true);
                }
				shieldOffState.layer = AnimationAct.Layer_2 + 2;
			}
		}
	}

    /// <summary>
    /// Same setup as Fire: layer and wrap mode always apply, but the spine mask and blend mode
    /// apply only when mix_fire is true, so with mix_fire false the blend argument is ignored.
    /// </summary>
    private void Blend(string actName, int layer, WrapMode wrap = WrapMode.Once, AnimationBlendMode blend = AnimationBlendMode.Additive)
    {
        AnimationState animationState = this.anim[actName];
        if (animationState != null)
        {
            animationState.layer = layer;
            animationState.wrapMode = wrap;
            if (this.mix_fire)
            {
                if (this.spine != null)
                {
                    animationState.AddMixingTransform(this.spine, true);
                }
                animationState.blendMode = blend;
            }
        }
    }
	
	/// <summary>
	/// Uses the Animation on the first child transform, which must exist. spine is cleared, so no
	/// state gets a mixing mask, and no blend mode is set here.
	/// </summary>
	private void InitializeFpsAnimation ()
	{
		this.anim = base.transform.GetChild(0).GetComponent<Animation>();
		this.spine = null;
		AnimationState takeInState = this.anim["TakeIn"];
		if (takeInState != null)
		{
			takeInState.layer = AnimationAct.Layer_2;
			takeInState.wrapMode = WrapMode.Once;
		}
		AnimationState fireState = this.anim["Fire"];
		if (fireState != null)
		{
			fireState.layer = AnimationAct.Layer_2;
			fireState.wrapMode = WrapMode.Once;
		}
		AnimationState reloadState = this.anim["Reload"];
		if (reloadState != null)
		{
			reloadState.layer = AnimationAct.Layer_2;
			reloadState.wrapMode = WrapMode.Once;
		}
		AnimationState fire02State = this.anim["Fire02"];
		if (fire02State != null)
		{
			this.hasFire02 = true;
			fire02State.layer = AnimationAct.Layer_2;
			fire02State.wrapMode = WrapMode.Once;
		}
		AnimationState waitState = this.anim["Wait"];
		if (waitState != null)
		{
			waitState.layer = AnimationAct.Layer_2;
			// ClampForever keeps Wait on its final frame until another layer-2 clip started
			// through Play stops it.
			waitState.wrapMode = WrapMode.ClampForever;
		}
		AnimationState idleState = this.anim["Idle"];
		if (idleState != null)
		{
			// Idle stays on layer 0, under every layer-2 action.
			idleState.wrapMode = WrapMode.Loop;
		}
		AnimationState plantState = this.anim["Plant"];
		if (plantState != null)
		{
			plantState.layer = AnimationAct.Layer_2;
			plantState.wrapMode = WrapMode.Loop;
		}
		AnimationState putState = this.anim["Put"];
		if (putState != null)
		{
			putState.layer = AnimationAct.Layer_2;
			putState.wrapMode = WrapMode.Once;
		}
		AnimationState reload1State = this.anim["Reload1"];
		if (reload1State != null)
		{
			reload1State.layer = AnimationAct.Layer_2;
			reload1State.wrapMode = WrapMode.ClampForever;
		}
		AnimationState reload2State = this.anim["Reload2"];
		if (reload2State != null)
		{
			reload2State.layer = AnimationAct.Layer_2;
			reload2State.wrapMode = WrapMode.ClampForever;
		}
		AnimationState reload3State = this.anim["Reload3"];
		if (reload3State != null)
		{
			reload3State.layer = AnimationAct.Layer_2;
			reload3State.wrapMode = WrapMode.Once;
		}
		AnimationState fireBState = this.anim["Fire_B"];
		if (fireBState != null)
		{
			fireBState.layer = AnimationAct.Layer_2;
			fireBState.wrapMode = WrapMode.Once;
		}
		AnimationState fireEState = this.anim["Fire_E"];
		if (fireEState != null)
		{
			fireEState.layer = AnimationAct.Layer_2;
			fireEState.wrapMode = WrapMode.Once;
		}
		AnimationState skillState = this.anim["Skill"];
		if (skillState != null)
		{
			skillState.layer = AnimationAct.Layer_2;
			skillState.wrapMode = WrapMode.Once;
		}
	}
	
	/// <summary>
	/// Replaces the player found in Awake. For a first-person instance this is where clips are
	/// configured, so it must precede the action methods; it ends by entering idle.
	/// </summary>
	public void SetPlayer (Warrior attachedplayer)
	{
		this.player = attachedplayer;
		if (!this.isTps)
		{
			this.InitializeFpsAnimation();
		}
		this.EnterIdle();
	}
	
	/// <summary>
	/// The Weapon setter swaps clip sets only when the type changes, and isCrouch switches move
	/// state only when the flag changes, so repeated calls are cheap.
	/// </summary>
	private void SwitchLocmotionState ()
	{
		if (this.locamation != null && this.player != null)
		{
			this.locamation.Weapon = AnimationAct.ActToWeapon(this.ActType, this.player.isZombie);
			this.locamation.isCrouch = this.player.crouching;
		}
	}
	
	/// <summary>
	/// Zombies map to BioHand; otherwise the act type is cast directly, so 0 is ShotGun, 4 is C4
	/// and -1 is None.
	/// </summary>
	private static Locomation.WeaponType ActToWeapon (int actType, bool biochem)
	{
		if (biochem)
		{
			return Locomation.WeaponType.BioHand;
		}
		return (Locomation.WeaponType) actType;
	}
	
	public virtual void EnterIdle ()
	{
		if (!this.player.alive)
		{
			return;
		}
		if (this.isTps)
		{
			// A third-person player holding an act type 4 weapon keeps its current locomotion
			// state on idle.
			if (this.ActType == 4)
			{
				return;
			}
			this.SwitchLocmotionState();
		}
		else if (this.anim != null)
		{
			AnimationState animationState = this.anim[this.AIdle];
			if (animationState != null)
			{
				this.anim.Play(this.AIdle);
			}
		}
	}
	
	public virtual void EnterWalk ()
	{
		if (!this.player.alive || !this.isTps)
		{
			return;
		}
		this.SwitchLocmotionState();
	}
	
	public virtual void EnterRun ()
	{
		if (!this.player.alive || !this.isTps)
		{
			return;
		}
		this.SwitchLocmotionState();
	}
	
	public virtual void JumpUp (float time = -1f)
	{
		this.Play(this.ActionName("JumpUp"), time, false);
	}
	
	public virtual void JumpDown (float time = -1f)
	{
		this.Play(this.ActionName("JumpDown"), time, false);
	}

    public void JumpFinish()
    {
        if (this.anim != null)
        {
            this.anim.Stop(this.ActionName("JumpUp"));
            this.anim.Stop(this.ActionName("JumpDown"));
        }
    }

	public virtual void Idle ()
	{
		if (!this.player.alive)
		{
			return;
		}
		if (this.isTps)
		{
			// Reload loops in third person, so it has to be stopped explicitly when returning to
			// idle.
			this.anim.Stop(this.ActionName("Reload"));
			this.SwitchLocmotionState();
		}
		else
		{
			// StopAll clears every layer, including any running layer-2 action, before idle
			// starts.
			this.anim.Play(this.actionName = this.AIdle, PlayMode.StopAll);
		}
	}
	
	public virtual void Hit ()
	{
		// reset true restarts the hit reaction from its first frame even if it is already playing.
		this.Play(this.AHit, -1f, true);
	}
	
	public void HitBR ()
	{
		this.Play(this.AHitBR, -1f, true);
	}

    public void HitFL()
    {
        this.Play(this.AHitFL, -1f, true);
    }
	
	public virtual void TakeIn (float time = -1f)
	{
		this.Play(this.ATakeIn, time, false);
	}
	
	public virtual void Reload (float time = -1f)
	{
		this.Play(this.AReload, time, false);
	}
	
	public virtual void Reload (string suffix, float time = -1f)
	{
		// Unlike Reload(float), this overload restarts the clip when it is already running.
		this.Play(this.Siffux("Reload", suffix), time, true);
	}
	
	public virtual void Prepare (float time = -1f)
	{
		this.Play(this.AWait, time, false);
	}
	
	public virtual void Skill (float time = -1f)
	{
		this.Play(this.ASkill, time, false);
	}
	
	public virtual void Fire (int index = 1, float time = -1f)
	{
		// Index 2 or higher picks Fire02 only when that state exists; e.g. Fire(2) without Fire02
		// plays plain Fire.
		this.Fire((index <= 1 || !this.hasFire02) ? string.Empty : "02", time);
	}
	
	public virtual void Fire (string suffix, float time = -1f)
	{
		this.Play(this.Siffux("Fire", suffix), time, true);
	}
	
	public virtual void Fire (WrapMode mode, float time = -1f)
	{
		string fireClip = this.AFire;
		AnimationState animationState = this.anim[fireClip];
		if (animationState == null)
		{
			return;
		}
		// The wrap mode stays changed on the state for later plays; with Loop, Play also ignores
		// the requested time.
		animationState.wrapMode = mode;
		this.Play(fireClip, time, true);
	}
	
	public virtual void CrouchDown (float time = -1f)
	{
		this.SwitchLocmotionState();
	}
	
	public virtual void CrouchUp (float time = -1f)
	{
		this.SwitchLocmotionState();
	}

    public void PlayCrouchDown()
    {
        // Passing the clip's own length makes Play compute speed 1; a missing clip gives 0 here,
        // and Play then returns early on the missing state.
        float time = this.GetDuration("CrouchDown");
        this.Play(this.ActionName("CrouchDown"), time, false);
        this.SwitchLocmotionState();
    }

    public void PlayCrouchUp()
    {
        float time = this.GetDuration("CrouchUp");
        this.Play(this.ActionName("CrouchUp"), time, false);
        this.SwitchLocmotionState();
    }

    public virtual void PlayAction(string name, float time = -1f, bool reset = false)
    {
        this.Play(this.ActionName(name), time, reset);
    }

    /// <summary>
    /// Returns 0 when there is no Animation or no state for the mapped name.
    /// </summary>
    public float GetDuration(string name)
    {
        name = this.ActionName(name);
        if (this.anim == null)
        {
            return 0f;
        }
        AnimationState state = this.anim[name];
        return (!(state != null)) ? 0f : state.length;
    }
	
	/// <summary>
	/// Does nothing when the Animation or the named state is missing. For a non-looping clip, a
	/// positive time stretches it to that duration: a 1.2 s clip with time 0.6 gets speed 2. Zero
	/// or negative time, and any looping clip, play at speed 1. Animation.Play in its default mode
	/// stops other states on the same layer.
	/// </summary>
	private void Play (string animationName, float time = -1f, bool reset = false)
	{
		if (this.anim == null)
		{
			return;
		}
		AnimationState animationState = this.anim[animationName];
		if (animationState == null)
		{
			return;
		}
		if (reset)
		{
			this.anim.Stop(animationName);
		}
		if (animationState.wrapMode != WrapMode.Loop)
		{
            animationState.speed = ((time > 0f) ? (animationState.length / time) : 1f);
		}
		else
		{
			animationState.speed = 1f;
		}
        this.anim.Play(animationName);
	}
    
    public void Stop()
    {
        if (this.anim != null)
        {
            this.anim.Stop();
        }
    }

    /// <summary>
    /// Converts a world-space direction into the transform's local frame, then post-multiplies the
    /// local rotation, turning it by angle degrees around that direction.
    /// </summary>
    private static void Rotate(Transform trans, float angle, Vector3 localToWorldRight)
    {
        Vector3 axis = trans.InverseTransformDirection(localToWorldRight);
        trans.localRotation = trans.localRotation * Quaternion.AngleAxis(angle, axis);
    }

    /// <summary>
    /// The getter maps the stored 0..360 angle to signed degrees, so 350 becomes -10. It then
    /// clamps to -60..45, or to -60..10 while crouching; for example, 100 reads back as 45.
    /// </summary>
    public float Pitch
    {
        private get
        {
            float signedPitch = this.pitch;
            if (signedPitch >= 180f)
            {
                signedPitch -= 360f;
            }
            if (this.player.crouching && signedPitch > 10f)
            {
                signedPitch = 10f;
            }
            else
            {
                if (signedPitch > 45f)
                {
                    signedPitch = 45f;
                }
                else
                {
                    if (signedPitch < -60f)
                    {
                        signedPitch = -60f;
                    }
                }
            }
            return signedPitch;
        }
        set
        {
            // Changes under one degree are dropped, so small jitter leaves the stored value alone;
            // writing the public pitch field bypasses this check.
            if (Mathf.Abs(this.pitch - value) < 1f)
            {
                return;
            }
            this.pitch = value;
        }
    }
}
