/*
 * Drives a character's movement blend from how far its transform moved and turned each physics
 * step, using either a walk/run state or a crouch state. Setting Weapon swaps the Animation's clip
 * set for that weapon, reconfigures AnimationAct and re-initialises both move states; setting
 * isCrouch picks which state is current. FixedUpdate measures local-space velocity, smooths it,
 * and passes forward and sideways speeds to the current state, which stays null while the weapon
 * is None.
 */
using UnityEngine;
using System;

public class Locomation : MonoBehaviour
{
	/// <summary>
	/// Values match AnimationAct's weapon act types and index the clip table built in Awake.
	/// </summary>
	public enum WeaponType{
		None = -1,
		ShotGun,
		LongGun,
		Knife,
		Grenade,
		C4,
		Machine,
		Snipe,
		Axe,
		MG,
		BioHand,
		DLK,
	}

	public enum MoveType
	{
		Walk,
		Run,
		WalkAndRun,
	}

	public enum Direction
	{
		FreeDirection,
		Two,
	}
	
	public MoveType moveType = MoveType.WalkAndRun;
	
	WeaponType _weaponType = WeaponType.None;
	
	public AnimationClip decorateClip;
	private AnimationState decorateAnim;
	public Transform decorateRoot;
	
	public AnimationCurve runSpeedCurve;
	public AnimationCurve walkCurve;
	public AnimationCurve crouchWalkCurve;
	
	public Direction dir;
	
	public int move_state;
	
	MoveState crouchState;
	MoveState walkRunState;
	
	/// <summary>
	/// Fraction of the gap to the new speed closed each FixedUpdate; with 0.2, a speed moving from
	/// 0 toward 5 goes 1, 1.8, 2.44 and so on.
	/// </summary>
	public float lerpCount = 0.2f;
	
	
	public WeaponType Weapon
	{
		get
		{
			return _weaponType;
		}
		set
		{
			if (_weaponType != value)
			{
				PrepareAnimations(_weaponType, value);
				_weaponType = value;
				SwitchMoveState();
			}
		}
	}
	
	/// <summary>
	/// Clips are stored under their name cut at the last underscore, so "Run_S" is added as "Run",
	/// and every clip name must contain an underscore. The old weapon's clips are removed and
	/// destroyed first, so the new set can reuse the same names.
	/// </summary>
	void PrepareAnimations(WeaponType oldWeapon, WeaponType newWeapon)
	{
		int index;
		
		index = (int)oldWeapon;
		// Indices with no clip array, such as None, C4 and BioHand, skip that half of the swap.
		if (index>=0 && index<anims.Length && anims[index] != null)
		{
			foreach (var anim in anims[index])
			{
				if (anim == null)
				{
					continue;
				}
				var name = anim.name;
				var clipName = name.Substring(0, name.LastIndexOf('_'));
				var clip = cacheAnim.GetClip(clipName);
				if (clip != null)
				{
					cacheAnim.RemoveClip(clipName);
					DestroyImmediate(clip);
				}
			}
		}
		
		index = (int)newWeapon;
		if (index>=0 && index<anims.Length && anims[index] != null)
		{
			foreach (var anim in anims[index])
			{				
				if (anim != null)
				{
					cacheAnim.AddClip(anim, anim.name.Substring(0, anim.name.LastIndexOf('_')));
				}
			}
		}
		
		// Re-runs AnimationAct setup so the newly added clips get their layers and masks.
		GetComponent<AnimationAct>().InitializeTpsAnimation();
		walkRunState.Initialize(cacheAnim);
		crouchState.Initialize(cacheAnim);
	}
	
	
	bool _isCrouch = false;
	public bool isCrouch
	{
		get
		{
			return _isCrouch;
		}
		set
		{
			if (_isCrouch != value)
			{
				_isCrouch = value;
				SwitchMoveState();
			}
		}
	}
	
	MoveState curState;
	void SwitchMoveState()
	{
		// No state becomes current until a weapon is set.
		if (_weaponType == WeaponType.None)
		{
			return;
		}
		var newState = _isCrouch ? crouchState : walkRunState;
		if (newState == curState)
		{
			return;
		}
		if (curState != null)
		{
			curState.Stop();
		}
		curState = newState;
	}
	
	public AnimationClip[] sAnims = null;
	public AnimationClip[] lAnims = null;
	public AnimationClip[] kAnims = null;
	public AnimationClip[] gAnims = null;

	public AnimationClip[] mAnims = null;
	public AnimationClip[] vAnims = null;
	public AnimationClip[] aAnims = null;
	public AnimationClip[] mgAnims = null;
	public AnimationClip[] dlkAnims = null;
	
	AnimationClip[][] anims;
	Animation cacheAnim;
	public void Awake()
	{
		cacheAnim = animation;
		
		// anims is indexed by WeaponType value; slots 4 and 9 stay null.
		anims = new AnimationClip[11][];
		anims[0] = sAnims;
		anims[1] = lAnims;
		anims[2] = kAnims;
		anims[3] = gAnims;
		
		anims[5] = mAnims;
		anims[6] = vAnims;
		anims[7] = aAnims;
		anims[8] = mgAnims;
		anims[10] = dlkAnims;

		cachedTrans = transform;
		walkRunState = new WalkRunState(this);
		crouchState = new CrouchState(this);
		
		if (decorateClip != null)
		{
			// The decorate clip must already be on the Animation; it loops on layer 4 and is
			// limited to decorateRoot.
			decorateAnim = animation[decorateClip.name];
			decorateAnim.wrapMode = WrapMode.Loop;
			decorateAnim.AddMixingTransform(decorateRoot);
			decorateAnim.layer = 4;
		}
	}
	
	public void OnEnable()
	{
		// Resetting the stored position and rotation keeps movement made while disabled from
		// showing up as a speed spike.
		prevPos = cachedTrans.position;
		prevRot = cachedTrans.rotation;
		speedF = 0;
		speedH = 0;
		
		SwitchMoveState();
		
		if (decorateAnim != null)
		{
			decorateAnim.weight = 1;
			animation.Play(decorateAnim.name, PlayMode.StopSameLayer);
			
		}
	}
	
	public void Reset()
	{
		if (cachedTrans != null)
		{
			prevPos = cachedTrans.position;
			prevRot = cachedTrans.rotation;
		}
		
		speedF = 0;
		speedH = 0;
	}
	
	Vector3 prevPos;
	Quaternion prevRot;
	
	Transform cachedTrans;
	private float speedF;
	private float speedH;
	
	public void FixedUpdate()
	{
		if (_weaponType == WeaponType.None)
		{
			return;
		}
		
		var p = cachedTrans.position;
		var r = cachedTrans.rotation;
		
		// Velocity per second, rotated into local space so that z is forward and x is sideways.
		var vector = (p - prevPos) / Time.deltaTime;
		vector = cachedTrans.InverseTransformDirection(vector);
		
		var xzlen = Mathf.Abs(vector.z) + Mathf.Abs(vector.x);
		
		// When nearly stationary, sideways speed comes from turning instead: yaw change in degrees
		// per second divided by 40, so 2 degrees in a 0.02 s step gives 2.5.
		if (xzlen < 0.1f)
		{
			vector.x = (Quaternion.Inverse(prevRot) * r).eulerAngles.y;
			if (vector.x > 180)
			{
				vector.x -= 360;
			}
			vector.x /= Time.deltaTime;
			vector.x /= 40;
		}
		vector.z = Mathf.Clamp(vector.z, -8, 8);
		vector.x = Mathf.Clamp(vector.x, -8, 8);
		
		speedF = Mathf.Lerp(speedF, vector.z, lerpCount);
		speedH = Mathf.Lerp(speedH, vector.x, lerpCount);
		
		if (curState != null)
		{
			curState.Update(speedF, speedH);
		}
		
		/// 更新之前保存的槽位
		prevPos = p;
		prevRot = r;
		
		if (decorateAnim != null)
		{
			// Speed grows with movement: xzlen 4.5 gives 0.8, and standing still gives 0.3.
			decorateAnim.speed = xzlen/9f + 0.3f;
		}
	}
}
