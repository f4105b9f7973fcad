/*
 * Drives one character in the scene, whether it is the local player, a robot or a remote player,
 * by branching on isUser and isRobot. Init reads either role data or hide-and-seek prop data,
 * sizes the CharacterController, capsule, eye and name tag from it, and then calls Reset. Update
 * then moves the local player through the controller with its own gravity, grounding and slope
 * push, while robots and remote players move their transform directly. Pose, jump, skill,
 * knockback, camera-dip and footstep sequences run as coroutines that take a number from a
 * per-kind counter and only finish while that number is still current, so a newer call supersedes
 * an older one. Combat calls are forwarded to the behaviour object, and move and pose changes are
 * published through events.
 */
using com.syvanex.data;
using com.syvanex.equip;
using com.syvanex.gclient;
using client;
using client.data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The footstep and landing sounds play through this object's AudioSource via the `audio` property.
/// </summary>
[RequireComponent (typeof(AudioSource))]
public class Warrior : Antiknock {

	/// 身体两侧摇摆效果的时间
    protected const float CrickTime = 0.25f;

	/// 视野偏移量，半蹲所需时间
	protected const float LowTime = 0.15f;
	
	/// 身体两侧摇摆效果的摇幅比率
	protected const float CrickRate = 0.35f;

	/// 下落速度达到此上限时,身体两侧摇摆效果会启用
	protected const float CrickVelocity = 3.0f;

    /// 摇摆效应的高度偏移量
    protected const float CrickSwing = 0.05f;
	
	/// <summary>
	/// Capsule radius for characters that are not props; it is also the sphere radius for the
	/// stand-space and landing casts.
	/// </summary>
	protected const float radius=0.35f;
	
	
	/// <summary>
	/// Mask for the isGrounded ray, covering every layer except 2, 8, 16 and 21.
	/// </summary>
	private const int GroundMaskLayer = ~((1 << 2) | (1 << 8) | (1 << 16) | (1 << 21));
	/// <summary>
	/// Only layers 0, 2 and 20; isForceGrounded uses this once per second and snaps only onto
	/// static objects it hits.
	/// </summary>
	public const int ForceGroundMaskLayer = ((1 << 0) | (1 << 2) | (1 << 20));
	
	/// <summary>
	/// Mask for the short downward probe under a prop's child transform in FixedUpdate.
	/// </summary>
	private const int PropGroundMaskLayer = ((1 << 0) | (1 << 2) | (1 << 8) | (1 << 20));
	
	/// <summary>
	/// Used as 0.2 in several roles: the minimum prop height, the name tag gap above a prop, the
	/// threshold for latching a ground normal, the ViewBody forward offset and the lead time before
	/// a remote landing animation.
	/// </summary>
	private const float LandTime = 0.2f;
	
	/// 进入跳跃状态后，角色上升0.27秒
	private const float RiseTime = 0.27f;

    /// <summary>
    /// Anchor for the name tag and marks; Awake finds it as child "NameCard", ModifyChild creates
    /// it for props when it is missing, and RepositionName moves it to nameHeight.
    /// </summary>
    public Transform namecard;
	/// <summary>
	/// Shown for 1.2 seconds by CloseArmor and then hidden again.
	/// </summary>
	public Renderer armor;
	/// <summary>
	/// Only the local player moves through this controller; it may be null, and most uses check for
	/// that.
	/// </summary>
	private CharacterController controller;
	private CapsuleCollider capsuleCollider;
	//-----------------------------------------------
	#region  Properties
	public Transform ViewBody { get; private set; }
	/// <summary>
	/// Clip, volume and play gap for footsteps; SetDefaultStep fills it from the current map when
	/// it is empty, and always on relive.
	/// </summary>
	public AudioArg stepAudio { get; set; }
	//--------------NavMeshAgent---------------------
	public NavMeshAgent navMeshAgent { get; private set; }
	/// <summary>
	/// 眼睛到地面垂直距离 目前主要用于无抬手动作反馈
	/// </summary>
	public float EyeHeight { get { return viewHeight; } }
	/// <summary>
	/// 眼睛到地面垂直距离 原状态 始终不变
	/// </summary>
	public float EyeStand { get { return ViewHeight; } }
	//-------------------------------------------------
	//
	public SeekProp seekProp { get; private set; }
	/// <summary>
	/// For the local player this is taken from children, for other characters from this object (see
	/// Init).
	/// </summary>
	public AArsenal arsenal { get; private set; }
	public BaseBehaviour behaviour { get; set; }
	/// <summary>
	/// Null whenever there is no arsenal, so callers must check it.
	/// </summary>
	public AWeapon weapon
	{
		get{ return arsenal!=null? arsenal.weapon : null; }
	}
	/// <summary>
	/// Returns -1 when there is no arsenal.
	/// </summary>
	public int PreWeapon
	{
		get{ return arsenal!=null? arsenal.WeaponID : -1; }
	}
	
	/// <summary>
	/// A fixed 1 m above the feet, whatever the pose.
	/// </summary>
	public Vector3 AimedPosition { get {
		return trans.position + Vector3.up * 1.0f;
	} }

	/// <summary>
	/// Follows the current viewHeight, so it drops while crouching and dips during the landing
	/// sway.
	/// </summary>
	public Vector3 ViewPosition { get {
		return trans.position + Vector3.up * viewHeight;
	} }

	public Vector3 BodyPosition { get {
		return trans.position + Vector3.up * bodyHeight * 0.5f;
	} }
	
	
	
	public bool IsVisible {get; set; }
	
	public bool running { get { return action == EAction.Run; } }
	public EAction action { get; private set; }

	/// <summary>
	/// The low three bits of curPosIdx hold the pose and the higher bits count how often it was
	/// set, because x - (x &gt;&gt; 3 &lt;&lt; 3) is x mod 8 for non-negative x. Example: curPosIdx
	/// 1 reads as pose 1; setting pose value 2 gives 0 + 8 + 2 = 10, which reads back as 2. Pose
	/// values must therefore lie in 0 to 7.
	/// </summary>
	public EPose pose { 
		get { return (EPose)(curPosIdx - (curPosIdx >> 3 << 3));}
		private set {
		    curPosIdx = (curPosIdx >> 3 << 3) + 8 + (int)value;
		}
	}
	public bool isBioHero { get { return playerData.IsHunter;	} }
	public bool isUser { get; private set; }
	public bool isRobot { get { return _isRobot; } }
	/// <summary>
	/// isZombie and isMonster compare the role's camp with 3 and 4; _role is set in Init or
	/// EnableViewing.
	/// </summary>
	public bool isZombie { get { return _role.camp== 3; } }
	public bool isMonster { get{ return _role.camp== 4; } }
    /// <summary>
    /// The || short-circuits, so in viewing mode playerData is never read and the character counts
    /// as alive.
    /// </summary>
    public override bool alive { get { return viewing || playerData.Alive; } }
	public override int side { get { return _side; } }
	/// <summary>
	/// Gates every combat forward below: shooting, grenades, reloading and skills.
	/// </summary>
	public bool Active { get { return alive && Status.HasActive; } }
	
	public int gender { get { return _role.gender; } }
	public int language { get { return _role.language; } }
	
	public Role RoleInfo { get { return _role; } }
	/// <summary>
	/// A new value is built on every read from the current gender and language.
	/// </summary>
	public AudioProperty Property { get { return AudioProperty.From(gender, language); } }
	
	public bool Invisible { get; set; }
	
	public PosSyncherServer cachedSynchServer { get; private set; }
	public PosSyncClient cachedPosSyncClient { get; set; }
    public Collider[] colliders {get;private set;}
    public Renderer[] renders { get; private set;}
	public bool HitBeforeDie { get; set; }
    /// <summary>
    /// Static: the first Warrior that has a "LookObject/FriendMarkCamera" child sets it for every
    /// instance.
    /// </summary>
    public static Camera FriendMarkCamera { get; private set;}

	public float LastAttackTime { get { return lastAttackTime; } }
	#endregion


	#region lifeTasks
    // ------------------------------------------------
    internal class LifeTask {
        public Coroutine Coroutine { get; internal set; }
		/// <summary>
		/// Reset calls this with false when it tears down all tasks.
		/// </summary>
		public virtual void Release(bool active = true) {}
	}
    /// <summary>
    /// Keyed by the runtime type, so there is at most one task of each concrete type.
    /// </summary>
    internal readonly Dictionary<Type, LifeTask> lifeTasks = new Dictionary<Type, LifeTask>();
    /// <summary>
    /// Returns null when no task of that type is registered.
    /// </summary>
    internal T GetTask<T>() where T : LifeTask {
        LifeTask value = null;
        lifeTasks.TryGetValue(typeof(T), out value);
        return (T)value;
    }
    /// <summary>
    /// Dictionary.Add throws if a task of the same type is already registered, so an old one must
    /// be removed first.
    /// </summary>
    internal void AddTask(LifeTask lifeTask) {
        lifeTasks.Add(lifeTask.GetType(), lifeTask);
    }
    /// <summary>
    /// Stops the coroutine before removing the task, so it cannot keep running once it is
    /// unregistered.
    /// </summary>
    internal void RemoveTask(LifeTask lifeTask) {
        if (lifeTask.Coroutine != null) {
            StopCoroutine(lifeTask.Coroutine);
            lifeTask.Coroutine = null;
        }
        lifeTasks.Remove(lifeTask.GetType());
    }
    #endregion
    #region MoveChangeEvent
    /// <summary>
    /// Raised by ChangeMove and cleared in OnDestroy along with PoseChangeEvent.
    /// </summary>
    public event Action<EAction> MoveChangeEvent;
	public event Action<EPose> PoseChangeEvent;
    #endregion
    /// <summary>
    /// Passes the shooter id, the flattened direction toward the shooter, and the damage.
    /// </summary>
    public event Action<int, Vector3, TargetDamage> HurtEvent;
	public event Action<int, int> DeadEvent;

	/// <summary>
	/// Raised from Reset after colliders, knockback and skills are cleared, but before the life
	/// tasks are stopped.
	/// </summary>
	public event Action<Warrior> OnReset;

    #region MONOBEHAVIOUR METHODS
    /// <summary>
    /// Actor part objects by name, filled by Recursive the first time it runs.
    /// </summary>
    protected readonly Dictionary<string, GameObject> parts = new Dictionary<string,GameObject>();
	
	
	
	/// <summary>
	/// Scales movement while the landing sway runs, following a sine over CrickTime. Example: at
	/// crickElapse 0.125, sin(π·0.125/0.25) = 1, so the ratio is 1 - 0.35 = 0.65; at 0 and at 0.25
	/// the ratio is 1.
	/// </summary>
	private float VelocityRatio{
		get{
			if(cricking) {
				return 1f - Mathf.Sin(Mathf.PI * crickElapse / CrickTime) * CrickRate;
			} else {
				return 1f;
			}
		}
	}
	/// <summary>
	/// Clears the counter that Update and DoJump raise while the character stands on layers 2 or
	/// 20.
	/// </summary>
	public void OnEnable() {
		hackLayerCounts = 0;
	}
	
	/// <summary>
	/// Called during controller.Move; Update clears groundNormal just before Move, so after the
	/// move this holds the most upward-facing normal among the surfaces hit while moving down.
	/// </summary>
	public void OnControllerColliderHit(ControllerColliderHit hit) {
		if(hit.normal.y > 0f && hit.moveDirection.y < 0f) {
			if(hit.normal.y > groundNormal.y) {
				groundNormal = hit.normal;
				lastUnderneethLayer = hit.collider.gameObject.layer;
			}
		}
	}
	/// <summary>
	/// Used for robots and remote players: it sets a target and derives _speed through the Speed
	/// setter, and does nothing once the character is dead.
	/// </summary>
	public Vector3 Destination {
		get{ return destination; }
		set {
			if(!alive) {
				return;
			}
			destination = value;
			
			Vector3 offset = destination - trans.position;
			// When a 0.5 m sphere from the eyes toward the target hits layers 0 or 20 and the nav
			// mesh path has more than two corners, the character heads to the first corner at run
			// speed instead of straight at the target.
			if(Physics.SphereCast(new Ray(ViewPosition, offset), 0.5f, offset.magnitude, (1 << 0) | (1 << 20))
			   && NavMesh.CalculatePath(trans.position, destination, -1, path)
			   && path.corners.Length > 2) {
				Speed = VelocityRun * (path.corners[1] - trans.position).normalized;
			} else {
				// Lerp clamps t to 1, so for frames under 0.5 s this gives twice the offset per
				// second. Example: offset 1 m and dt 0.02 gives 50 · 0.04 = 2 m/s.
				float deltaTime = Time.deltaTime;
				Speed = Vector3.Lerp(Vector3.zero, offset / deltaTime, 2.0f * deltaTime);
			}
		}
	}
	
	/// <summary>
	/// Robots and remote players read the stored _speed as it is; the local player gets a value
	/// computed from input, recoil and pose.
	/// </summary>
	public Vector3 Speed {
		get {
			if(isUser) {
				// An active knockback overrides input: it moves the character backward and reports
				// Walk.
				if(recedeTime > 0f) {
					_speed = -recedeSpeed;
					action = EAction.Walk;
					return -recedeSpeed;
				}
				// Running uses _speed minus the gear slowdown, airborne keeps the launch _speed,
				// and otherwise the raw input is used; all three are scaled by the landing sway
				// ratio.
				Vector3 value = (running ? (_speed - SpeedDown) : (hovering ? _speed : touchVelocity)) * VelocityRatio;
				// Without the move status only the vertical part survives, so gravity still
				// applies.
				return Status.HasMove? value : Vector3.up * value.y;
			}
			return _speed;
		}
		set {
			Vector3 newSpeed = value;
			if(isUser) {
				// The raw input is always stored; _speed only blends toward it in the air, at
				// deltaTime per frame while jumping and at twice that while falling.
				touchVelocity = value;
				if(jumping) {
					newSpeed = Vector3.Lerp(_speed, touchVelocity, Time.deltaTime);
				} else if(!controller.isGrounded) {
					newSpeed = Vector3.Lerp(_speed, touchVelocity, Time.deltaTime * 2.0f);
				}
			}
			_speed = newSpeed;
			// The action is classified from the requested value rather than the blended one, and
			// events, step audio and auto-stand only fire when it changes.
			EAction newAction = Consts.Convert(this, value, isUser);
			if(newAction == action) {
				return;
			}
			ChangeMove(newAction);
			PlayStepAudio(running && EPose.Stand == pose);
			// A remote player seen running while crouched is stood up.
			if(running && crouching && !isUser && !isRobot) {
				Stand();
			}
		}
	}
	
	/// <summary>
	/// Total running slowdown: armor plus weapon, minus talent and skill bonuses. Example: 0.3 +
	/// 0.5 - 0.5 - 0 = 0.3, and with _speed at 5 m/s the running speed becomes about 4.7 m/s
	/// horizontally.
	/// </summary>
	private Vector3 SpeedDown {
		get {
			if(running) {
				float speedDown = armorSpeedDown;
				if(weapon != null) {
					speedDown += weapon.SpeedDown;
				}
				speedDown -= speedAcc;
				speedDown -= skillSpeedPlus;
				// When the slowdown is at least the current speed, the whole of _speed is
				// returned, so the running speed becomes zero.
				if(speedDown >= _speed.magnitude) {
					return _speed;
				}
				
				if(seekProp == null) {
					speedDown -= HideSeek.SpeedAcc * VelocityRun;
				}
				
				// The slowdown is applied only along the horizontal direction; a negative total
				// speeds the character up.
				Vector3 normal = _speed;
				normal.y = 0;
				return normal.normalized * speedDown;
			}
			return Vector3.zero;
		}
	}
	/// <summary>
	/// Maps the equipPos of the current weapon item to a code: 11 gives 1, 12 gives 0, 50 gives 2,
	/// 41 or 42 gives 3, and any other value gives 1. A missing item throws.
	/// </summary>
	public int ActType { get {
			Item item = GameData.instance.getItem(playerData.weaponid);
            if (item.equipPos == 11) {
                return 1;
            }
            if (item.equipPos == 12) {
                return 0;
            }
            if (item.equipPos == 50) {
                return 2;
            }
            if (item.equipPos == 41 || item.equipPos == 42) {
                return 3;
            }
            return 1;
        } }
	/// <summary>
	/// Caches components and fixes controller settings that Init and Update rely on.
	/// </summary>
	public override void Awake(){
		base.Awake();
		cachedGo = gameObject;
		cachedGo.AddComponent<ShaderFilter>();
		animactionAct=GetComponent<AnimationAct>();
		
		cachedSynchServer = GetComponent<PosSyncherServer>();
		cachedPosSyncClient = GetComponent<PosSyncClient>();
		
		_speed = Vector3.zero;
		// Clears every movement flag so the first Update starts on the ground.
		hovering=cricking=jumping=crouchChanging=crouching = false;
		navMeshAgent = GetComponent<NavMeshAgent>();
		// The agent stays disabled here; DoJump disables and re-enables it around robot jumps.
		if(navMeshAgent != null) {
			navMeshAgent.speed = 3.5f;
			navMeshAgent.enabled = false;
		}
        NavMeshObstacle navMeshObstacle = GetComponent<NavMeshObstacle>();
        if (navMeshObstacle == null) {
            gameObject.AddComponent<NavMeshObstacle>();
        }
		controller = GetComponent<CharacterController>();
		if(controller != null) {
			controller.detectCollisions = true;
			// With a slope limit of 90 and no step offset, the controller blocks neither slopes
			// nor steps; the Climb01 block in Update pushes the character off steep ground
			// instead.
			controller.slopeLimit = 90.0f;
			controller.stepOffset = 0.0f;
			controller.radius = radius;
		}
		
		// Falls back to the capsule on a "Profile" child when the root has none.
		capsuleCollider = GetComponent<CapsuleCollider>();
		if(capsuleCollider == null) {
			Transform profile = trans.FindChild("Profile");
			if(profile != null) {
				capsuleCollider = profile.GetComponent<CapsuleCollider>();
			}
		}
		
		// Cached once; ActiveCollider and ShowRenders toggle these arrays.
		colliders = GetComponentsInChildren<Collider>();
		renders = GetComponentsInChildren<Renderer>();
		
		namecard = trans.FindChild("NameCard");
		
		if(FriendMarkCamera == null) {
			Transform lookObj = transform.FindChild("LookObject/FriendMarkCamera");
			if(lookObj != null) {
				FriendMarkCamera = lookObj.GetComponent<Camera>();
				FriendMarkCamera.fieldOfView = 45f;
			}
		}
        // The skeleton goes to layer 21, which the ground and ceiling rays exclude, so they do not
        // hit the character's own bones.
        Transform objBip01 = trans.FindChild("Bip01");
        if (objBip01 != null) {
            NGUITools.SetLayer(objBip01.gameObject, 21);
        }
	}

	/// <summary>
	/// Movement runs only while the character is alive and not paused; Reset(true) also disables
	/// the component.
	/// </summary>
	public void Update() {
        if (alive && !paused) {
            float time = Time.time;
            float deltaTime = Time.deltaTime;
            if (isUser) {
                // For the local player, a locked prop does not move at all.
                if (HideSeek.Locked) {
                    return;
                }

                bool grounded = false;
                // The static-only force check snaps at most once per second; every other frame
                // uses the cheaper isGrounded.
                if (time - lastForceGroundCheckTime > 1.0f) {
                    lastForceGroundCheckTime = time;
                    grounded = isForceGrounded;
                }
                else {
                    grounded = isGrounded;
                }
                Vector3 offset = Speed * deltaTime;
                // On landing after being airborne, a fall faster than CrickVelocity starts the
                // camera dip, speed jumps to the input, and the fall speed is reported.
                if (grounded && hovering) {
                    float z = Mathf.Abs(velocityY);
                    if (z > CrickVelocity) {
                        cricking = true;
                        groundTime = time + CrickTime;
                        StartCoroutine(CrickCamera());
                    }
                    _speed = touchVelocity;
                    behaviour.Fall(z);
                }
                // hovering is derived fresh each frame from the grounding result.
                hovering = !grounded;
                if(cricking && time >= groundTime) {
                    cricking = false;
                }
                // Cleared before Move so that OnControllerColliderHit collects only this frame's
                // ground.
                groundNormal = Vector3.zero;
                if(grounded && !jumping) {
                    // A small downward speed (-Gravity·dt) keeps the controller pressed to the
                    // ground so isGrounded stays true.
                    velocityY = -Gravity * deltaTime;
                } else {
                    // The ceiling check runs both before and after gravity, so upward speed never
                    // carries into a ceiling.
                    if(velocityY > 0.0f && isCeilinged) {
                        velocityY = 0.0f;
                    }
                    velocityY -= Gravity * deltaTime;
                    if(velocityY > 0.0f && isCeilinged) {
                        velocityY = 0.0f;
                    }
                }
                #region Climb01
                // A ground normal with y at or below 0.8 (about 36.9° of slope or more), or layer
                // 8 when gliding is enabled, pushes the character 1 m/s along the slope's
                // horizontal direction.
                if(lastGroundNormal.y <= 0.8f || (lastUnderneethLayer == 8 && Status.GlideEnabled)) {
                    // A nearly vertical normal has no horizontal direction, so random components
                    // are written into it first.
                    if(Mathf.Abs(lastGroundNormal.x) + Mathf.Abs(lastGroundNormal.z) < 0.01f) {
                        lastGroundNormal.x = UnityEngine.Random.value;
                        lastGroundNormal.y = UnityEngine.Random.value;
                    }
                    offset += deltaTime * new Vector3(lastGroundNormal.x, 0.0f, lastGroundNormal.z).normalized;
                }
                #endregion
                #region Climb02
                // Standing on flat ground on layers 2 or 20 without jumping raises a counter; at
                // 300 frames it reports, then quits if a quit handler exists or starts counting
                // again.
                if(lastGroundNormal.y > 0.8f) {
                    if(lastUnderneethLayer == 2 || lastUnderneethLayer == 20) {					
                        if(!jumping) {
                            hackLayerCounts++;
                            if(hackLayerCounts >= 300) {
								ClientManager.Report(2, UserManager.GetUserId(), "In HackLayer");
                                if(GameUIFacade.onQuit != null) {
                                    GameUIFacade.onQuit();
                                    return;
                                } else {
                                    hackLayerCounts = 0;
                                }
                            }
						}
					}
				}
				#endregion
				// Cleared so that only the coming Move's hits set the layer again.
				lastUnderneethLayer = 0;
				// The fall per frame is capped at 0.5 m.
				offset.y += Mathf.Max(-0.5f, velocityY * deltaTime);
				if(controller.enabled) {
					controller.Move(offset);
				}
				// Only normals with y above 0.2 are kept, so a frame with no ground hit leaves the
				// last slope in place.
				if(groundNormal.y > LandTime) {
					lastGroundNormal = groundNormal;
				}
			} else if(isRobot) {
				// Robots only integrate their vertical speed while jumping; the nav agent handles
				// the rest of their motion.
				if(jumping) {
					UpdateVelocityY();
					trans.localPosition += velocityY * Vector3.up * deltaTime;
				}
			} else {
				// A remote jump eases toward the destination at 5·dt and follows its own arc only
				// once it falls faster than CrickVelocity, never dropping below the destination
				// height.
				if(jumping) {
					velocityY -= Gravity * deltaTime;
					float dy = velocityY * deltaTime + trans.localPosition.y;
					Vector3 newPosition = Vector3.Lerp(trans.localPosition, destination, 5.0f * deltaTime);
					
					if(velocityY < -CrickVelocity && dy >= destination.y) {
						newPosition.y = dy;
					} else if(velocityY < -CrickVelocity && dy < destination.y) {
						newPosition.y = destination.y;
					}
					trans.localPosition = newPosition;
				} else {
					// Off the jump, the remote player moves in a straight line at its last synced
					// speed.
					velocityY = 0;
					trans.localPosition = trans.localPosition + Speed * deltaTime;
				}
			}
		}
	}
	
	public void FixedUpdate() {
		// A prop's visible child sinks onto ground found within 0.09 m below it, or eases back to
		// zero, at 3·dt per step.
		if(propChild != null) {
			RaycastHit hitInfo;
			if(Physics.Raycast(trans.position, Vector3.down, out hitInfo, 0.09f, PropGroundMaskLayer)
			   && hitInfo.distance > 0.01f && !hitInfo.collider.gameObject.Equals(gameObject)) {
				propChild.localPosition = Vector3.Lerp(propChild.localPosition, Vector3.down * hitInfo.distance, 3.0f * Time.deltaTime);
			} else {
				propChild.localPosition = Vector3.Lerp(propChild.localPosition, Vector3.zero, 3.0f * Time.deltaTime);
			}
		}
		// One-shot snap of a new local prop onto the nav mesh within 2 m.
		if(tryPropHit) {
			tryPropHit = false;
			NavMeshHit navHit;

			if(NavMesh.SamplePosition(trans.position, out navHit, 2f, -1)) {
				trans.position = navHit.position;
			}

		}
		
		// Leaving the map's vertical range (3 m below its floor or above its top) reports a fall
		// of -1 once, because curMap is then cleared.
		if(isUser && curMap != null) {
			if(trans.localPosition.y < curMap.rangeY[0] - 3.0f || trans.localPosition.y > curMap.rangeY[1]) {
				curMap = null;
				behaviour.Fall(-1.0f);
			}
		}
	}
	#endregion
    /// <summary>
    /// Has a side effect: when only the ray succeeds, the transform is moved to 0.08 m above the
    /// hit point.
    /// </summary>
    private bool isGrounded{ get {
			if(controller != null && controller.isGrounded) {
				return true;
			}
			RaycastHit hit;
			// The ray starts 1 m up and reaches 1.1 m, so it finds ground up to 0.1 m below the
			// feet.
			Ray ray = new Ray(trans.position + Vector3.up, -Vector3.up);
			bool ret = Physics.Raycast(ray, out hit, 1.1f, GroundMaskLayer);
			if(ret){
				trans.position = hit.point + new Vector3(0, 0.08f, 0);
			}
			return ret; 
		}
	}
	
	/// <summary>
	/// Always returns whether the ray hit, but moves the character only when the hit object is
	/// static.
	/// </summary>
	private bool isForceGrounded { get {
			RaycastHit hit;
			Ray ray = new Ray(trans.position + Vector3.up, -Vector3.up);
			bool ret = Physics.Raycast(ray, out hit, 1.1f, ForceGroundMaskLayer);
			if(ret && hit.transform.gameObject.isStatic){
				trans.position = hit.point + new Vector3(0, 0.08f, 0);
			}
			return ret; 
		}
	}
	
	/// <summary>
	/// The controller's Above flag, or a 0.1 m ray up from the current body top that ignores layers
	/// 8 and 21.
	/// </summary>
	private bool isCeilinged { get {
			if(controller != null && (controller.collisionFlags & CollisionFlags.Above) != 0) {
				return true;
			}
			Ray ray = new Ray(trans.position + Vector3.up * bodyHeight, Vector3.up);
			return Physics.Raycast(ray, 0.1f, ~((1 << 8) | (1 << 21)));
		}
	}
	
	/// <summary>
	/// Casts the standing radius up to BodyHeight - 0.1, so it compares against the full standing
	/// height even while crouched.
	/// </summary>
	private bool hasStandSpace { get {
			if(controller != null && (controller.collisionFlags & CollisionFlags.Above) != 0) {
				return false;
			}
			Ray ray = new Ray(trans.position, Vector3.up);
			return !Physics.SphereCast(ray, radius, BodyHeight - 0.1f, ~(1 << 8));
		}
	}
	
	/// <summary>
	/// Uses the current bodyHeight and the controller's radius, unlike hasStandSpace.
	/// </summary>
	private bool NonJumpSpace { get {
			if(controller != null && (controller.collisionFlags & CollisionFlags.Above) != 0) {
				return true;
			}
			Ray ray = new Ray(trans.position, Vector3.up);
			return Physics.SphereCast(ray, controller.radius, bodyHeight, ~(1 << 8));
		}
	}
	
	/// <summary>
	/// Robot gravity: it stops upward motion at a ceiling, keeps falling while airborne and clears
	/// vertical speed once grounded.
	/// </summary>
	private void UpdateVelocityY() {
		if(velocityY > 0.0f && isCeilinged) {
			velocityY = 0.0f;
		}
		if(velocityY > 0.0f || !isGrounded) {
			velocityY -= Gravity * Time.deltaTime;
		} else {
			velocityY = 0.0f;
		}
		// Mirrors the vertical speed into _speed for the robot.
		_speed.y = velocityY;
	}
	
	public void OnDestroy() {
		MoveChangeEvent = null;
		PoseChangeEvent = null;
	}
	
    public bool viewing { get; private set;}

    /// <summary>
    /// Sets up a display-only character: viewing mode makes alive true and takes the role without
    /// player data.
    /// </summary>
    public void EnableViewing(Role role) {
        viewing = true;
		_role = role;
        arsenal = GetComponentInChildren<AArsenal>();
        Recursive();
    }
	/// <summary>
	/// Every name must be a cached part, because the dictionary indexer throws for an unknown key.
	/// </summary>
	public void ViewSpecialSubjoins(LinkedList<string> specials) {
        Recursive();
		foreach(string s in specials) {
			parts[s].SetActive(true);
		}
	}
	/// <summary>
	/// For non-hiders without room to stand, it forces a crouch and mirrors the result to the
	/// on-screen controls.
	/// </summary>
	public void TryPose() {
		if(!DataPool.IsHeroHider && !hasStandSpace) {
			bool crouch = Crouch();
			if(Operations.Instance != null) {
				Operations.Instance.SetCrouch(crouch);
			}
		}
	}
	/// <summary>
	/// Must run before use: base.Init comes first, then player data, movement tuning, heights and
	/// Reset(false) follow in that order.
	/// </summary>
	public override void Init(int rid){
		base.Init(rid);
		paused=false;
		enabled = true;
		_isRobot=DataPool.IsRobot(roleid)||DataPool.IsPvEMonster(roleid);
		playerData = DataPool.GetPlayerData(rid);
        viewing = false;
		SetDefaultStep(false);
		
		isUser = DataPool.IsHero(rid);
		_side = playerData.side;
		// Only the local player moves its first child as the look point.
		lookat = isUser ? trans.GetChild(0).transform : null;
		
		DestroyPrevItems();
		
		Role role = CsRoleMgr.instance.GetRoleById(playerData.actorid);
		// Characters with an actor role take their speeds from the bio property; a challenge
		// monster then overrides run speed.
		if(role != null) {
			
			bioProperty = GameData.instance.GetBioProperty(role.bioProperty);
			if(bioProperty != null) {
				VelocityRun = bioProperty.runSpeed;
				VelocityWalk = bioProperty.walkSpeed;
				VelocityCrouchWalk = bioProperty.crouchSpeed;
				JumpHeight = bioProperty.jumpHeight;
				healWait = bioProperty.healWait;
				healSpeed = bioProperty.healSpeed;
			}
			challengeMonster = GameData.instance.GetChallengeMonster(playerData.monsterid);
			if(challengeMonster != null) {
				VelocityRun = challengeMonster.runSpeed;
			}
			armorSpeedDown = playerData.ArmorDown;
			// Talent and buff values are treated as percentages of run speed. Example: run speed 5
			// and talent 10 give 0.5.
			speedAcc = isUser ? (VelocityRun * 0.01f * TalentManager.SpeedAcc) : 0;
			speedAcc += VelocityRun * 0.01f * BuffCounter.GainPvESpeedBuff(rid);	
			arsenal = isUser ? GetComponentInChildren<AArsenal>() : GetComponent<AArsenal>();
			this._role = role;
			seekProp = null;
			propChild = null;
			if(isUser) {
				TouchRotator.rootRotate = false;
				if(mainCamera == null) {
					mainCamera = UnityEngine.Camera.main.transform;
				}
				if(mainCamera != null) {
					mainCamera.localPosition = Vector3.zero;
				}
			}
		} else {
			// Without a role the character is a hide-and-seek prop and uses the prop's speed, jump
			// and camera settings.
			seekProp = GameData.instance.GetSeekProp(playerData.propid);
			if(seekProp == null) {
				Debug.LogError("missing prop " + playerData.propid);
			}
			// The radius is raised to at least 0.1 and the height to at least 0.2.
			if(seekProp.radius < 0.1f) {
				seekProp.radius = 0.1f;
			}
			if(seekProp.height < LandTime) {
				seekProp.height = LandTime;
			}
			this._role = new Role();
			VelocityRun = seekProp.speed;
			JumpHeight = seekProp.jump;
			if(isUser) {
				HideSeek.CameraDis = seekProp.cameraDis;
				HideSeek.Rotation = seekProp.rotation;
				TouchRotator.rootRotate = !HideSeek.Locked;
				
				if(mainCamera == null) {
					mainCamera = UnityEngine.Camera.main.transform;
				}
				if(mainCamera != null) {
					mainCamera.localPosition = Vector3.back * seekProp.cameraDis;
				}
				
				// The local prop snaps onto the nav mesh next FixedUpdate and has its height range
				// checked against the current map.
				tryPropHit = true;
				curMap = DataPool.CurrentMap;
				
				StartCoroutine(LoadPropItem());
			} else {
				// A remote prop uses its own transform as the prop root.
				ModifyChild(base.transform);
			}
		}
		// Traits must run before Reset, since Reset's pose change uses the heights Traits sets.
		Traits();
		
		Reset(false);
		HitBeforeDie = false;
		
		// Non-local characters get a ViewBody point 0.15 m below eye level and 0.2 m forward,
		// created once and reused on later Inits.
		if(!isUser && ViewBody == null) {
			ViewBody = new GameObject("ViewBody").transform;
			ViewBody.parent = base.transform;
			ViewBody.localRotation = Quaternion.identity;
			ViewBody.localPosition = new Vector3(0, viewHeight - LowTime, LandTime);
		}
		
		if(role != null) {
			SubjoinMap sm = BuffCounter.GetSubjoinMap(roleid, role.id);
			if(sm != null) {
				if(isUser) {
					speedAcc += BuffCounter.GainSubjoinSpeed(sm);
				} else {
					LinkedList<int> subPos = new LinkedList<int>();
					LinkedList<string> specials = new LinkedList<string>();
					
					// Subjoins that name an actor part are switched on by name; the others are
					// hooked on the arsenal by id. Unknown ids are skipped.
					foreach(KeyValuePair<int, int> kv in sm.subjoins) {
						com.syvanex.data.Subjoin sub = GameData.instance.GetSubjoin(kv.Value);
						if(sub == null) {
							
						} else if(!string.IsNullOrEmpty(sub.actorPart)) {
							specials.AddLast(sub.actorPart);
						} else {
							subPos.AddLast(sub.id);
						}
					}
					
					arsenal.Hook(gender, subPos);
					Recursive();
					
					foreach(string s in specials) {
						parts[s].SetActive(true);
					}
				}
			} else if(!isUser) {
				Recursive();
			}
		}
		
		// In game mode 14, side 2 gets an InvisableEffect and every character is marked Invisible.
		if(CurrentRoom.instance.roomInfo != null && CurrentRoom.instance.roomInfo.gamemode == 14) {
			if(playerData.side == 2) {
				InvisableEffect ie = cachedGo.AddComponent<InvisableEffect>();
				if(CurrentRoom.instance.selfSide != 2) {
					ie.Init(0, 0.6f);
					if(!isUser) {
						ie.alphaLerp = 0;
					}
				}
				ie.Attach(this);
			}

			Invisible = true;
		}
	}
	
	
	
	
	
	/// <summary>
	/// Drops any weapon, loads the prop model asynchronously, and parents it with the prop's yaw.
	/// </summary>
	protected IEnumerator LoadPropItem() {
		if(arsenal!=null)
			arsenal.Drop();
		string respath = string.Format("model/Finding_Item/{0}", seekProp.res);
		yield return Level.Instance.AssetLoader.Load(respath);
		GameObject resObj = AssetLoader.getResource<GameObject>(respath);
		this.propItemObj = (GameObject)Instantiate(resObj);
		cachedPropTrans = propItemObj.transform;
		cachedPropTrans.parent = trans;
		cachedPropTrans.localPosition = Vector3.zero;
		cachedPropTrans.localRotation = Quaternion.Euler(0, seekProp.rotation, 0);
		cachedPropTrans.localScale = Vector3.one;
		ModifyChild(cachedPropTrans);

		// Every prop collider becomes a trigger, including those on inactive children, so the
		// model itself does not block movement.
		Collider[] tmps=propItemObj.GetComponentsInChildren<Collider>(true);
		if(tmps!=null)
		{
			for(int i=0;i<tmps.Length;++i)
			{
				tmps[i].isTrigger=true;
			}
		}
		yield break;
	}
	
	/// <summary>
	/// Finds the prop child named after the resource and applies its height offset; it creates a
	/// name card at camera height when none exists, and plays the transform effect there.
	/// </summary>
	protected void ModifyChild(Transform propTrans) {
		propChild = propTrans.FindChild(seekProp.res);
		if(propChild != null && Mathf.Abs(seekProp.heightModify) > 0) {
			propChild.localPosition = seekProp.heightModify * Vector3.up;
		}
		if(namecard == null) {
			namecard = new GameObject("NameCard").transform;
			namecard.parent = trans;
			namecard.localPosition = seekProp.cameraHigh * Vector3.up;
			namecard.localRotation = Quaternion.identity;
			namecard.localScale = Vector3.one;
		}
		
		Vector3 effectLoc = trans.position + seekProp.cameraHigh * Vector3.up;
		Level.Instance.AddCacheEffect(effectLoc, Vector3.zero, seekProp.transformEffect, 0);
	}
	
	public Transform PropTrans { get { return cachedPropTrans; } }
	
	/// <summary>
	/// Clears prop state; Die passes false because it has already dropped the arsenal.
	/// </summary>
	public void DestroyPrevItems(bool includingArsenal = true) {
		curMap = null;
		tryPropHit = false;
		if(propItemObj != null) {
			Destroy(propItemObj);
			propItemObj = null;
			cachedPropTrans = null;
		}
		if(includingArsenal && arsenal != null) {
			arsenal.Drop();
		}
	}
	/// <summary>
	/// The first call finds every actor part, hides it and caches it; later calls only hide the
	/// cached ones.
	/// </summary>
	private void Recursive() {
        if (!recursive) {
            recursive = true;
            foreach (string s in GameData.instance.ActorParts) {
                Transform child = Util.FindChildrenRecursive(trans, s);
                if (child != null) {
                    child.gameObject.SetActive(false);
                    parts[s] = child.gameObject;
                }
            }
        } else {
            foreach (GameObject o in parts.Values) {
                o.SetActive(false);
            }
        }
    }
	/// <summary>
	/// Props get no weapon, monsters and zombies are reshaped from their role, and everyone else
	/// picks the weapon.
	/// </summary>
	public void PickWeapon(int weaponid, int ammoid, int ammoReserve,int ammoInClip) {
        if (seekProp != null) {
        } else if(isMonster){
			arsenal.ReshapeMonster(_role);
		}else if(isZombie){
			arsenal.ReshapeZombie(_role);
		}else {
			arsenal.Pick(weaponid, ammoid, ammoReserve,ammoInClip);
		}
	}
	internal int rageIndex;
	private int steelIndex, fogIndex;
	public void Skill(int skillid) {
		BioSkill skill = GameData.instance.GetBioSkill(skillid);
		if(skill != null) {
			skillInfo = skill;
			
			// Marks the skill as active until the longer of its cooldown and duration.
			skillActiveTime = Time.time + Mathf.Max(skill.cd, skill.duration);
			if(isUser) {
				if(weapon != null) {
					if(weapon.WeaponAnimator == null) {
						weapon.GetComponent<AnimationAct>().Skill(-1);
					} else {
						weapon.WeaponAnimator.Skill(-1);
					}
					weapon.Prepare(true);
				}
				ACacheEffects.Add(skill.uiEffect, skill.duration);
			} else {
				Level.Instance.AddSkillEffect(trans, skill.modelEffect, skill.duration);
			}
			
			// Only the first matching kind runs, in the order rage, then steel, then fog.
			bool rage = (skill.rageHpMinus > 0 || Math.Abs(skill.rageSpeedPlus) > 0.01f || skill.rageCrickMinus != 0);
			bool steel = (skill.steelHpRate != 0 || skill.steelAcRate != 0 || skill.steelCrickMinus != 0);
			bool fog = (skill.fogSpeedMinus != 0 || skill.jumpSpeedRate != 0 || skill.fogDetect != 0);
			//回血,加速，减后坐力技能
			if(rage) {
				Level.RemoveSkillEffect(trans, "Zombie_Recovery");
				StartCoroutine(RageSkillTask(skill));
			} else if(steel) {
				StartCoroutine(SteelSkillTask(skill));
			} else if(fog) {
				StartCoroutine(FogSkillTask(skill));
			}
		}
	}
	/// <summary>
	/// Each run takes a new rageIndex, so only the most recent rage restores speed and recoil when
	/// its duration ends.
	/// </summary>
	private IEnumerator RageSkillTask(BioSkill skill) {
		int tmpIndex = rageIndex = rageIndex + 1;
		skillSpeedPlus = skill.rageSpeedPlus;
		// Example: a rageCrickMinus of 30 gives a knockback rate of 0.7.
		skillRecedeRate = (100 - skill.rageCrickMinus) * 0.01f;
		yield return new WaitForSeconds(skill.duration);
		if(tmpIndex == rageIndex) {
			skillRecedeRate = 1;
			skillSpeedPlus = 0;
			if(isUser) {
				ACacheEffects.Remove(skill.uiEffect);
				if(weapon != null) {
					weapon.Prepare(false);
				}
			}
			skillInfo = null;
		}
	}
	private IEnumerator SteelSkillTask(BioSkill skill) {
		int tmpIndex = steelIndex = steelIndex + 1;
		skillRecedeRate = (100 - skill.steelCrickMinus) * 0.01f;
		yield return new WaitForSeconds(skill.duration);
		if(tmpIndex == steelIndex) {
			skillRecedeRate = 1;
			if(isUser) {
				ACacheEffects.Remove(skill.uiEffect);
				if(weapon != null) {
					weapon.Prepare(false);
				}
			}
			skillInfo = null;
		}
	}
	/// <summary>
	/// Fog slows the character, scales gravity and hides non-local characters. Example: a
	/// jumpSpeedRate of 50 gives gravity 10 · 50 · 0.01 = 5.
	/// </summary>
	private IEnumerator FogSkillTask(BioSkill skill) {
		int tmpIndex = fogIndex = fogIndex + 1;
		skillSpeedPlus = -skill.fogSpeedMinus;
		Gravity = GravityInit * skill.jumpSpeedRate * 0.01f;
		if(!isUser) {
			ShowRenders(false);
		}
		yield return new WaitForSeconds(skill.duration);
		if(tmpIndex == fogIndex) {
			skillSpeedPlus = 0;
			Gravity = GravityInit;
			if(isUser) {
				ACacheEffects.Remove(skill.uiEffect);
				if(weapon != null) {
					weapon.Prepare(false);
				}
			} else if(Status.Rounding && alive) {
				ShowRenders(true);
			}
			skillInfo = null;
		}
	}
	
	/// <summary>
	/// Toggles the cached body renderers and keeps Invisible in step with them; the matrix mark
	/// follows visibility.
	/// </summary>
	private void ShowRenders(bool enable) {
		Invisible = !enable;
		foreach(Renderer r in renders) {
			r.enabled = enable;
		}
		if(DataPool.IsMatrix(roleid)) {
			if(enable) {
				AttachMatrixMark();
			} else {
				RemoveMatrixMark();
			}
		}
	}
	/// <summary>
	/// Proceeds only when Invisible equals visible, that is, when the requested state differs from
	/// the current one; weapon and subjoin renderers follow only while a weapon exists.
	/// </summary>
	public void SetVisible(bool visible) {
		if(Invisible != visible) {
			return;
		}
		ShowRenders(visible);
		if(weapon != null) {
			Renderer[] renders = weapon.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in renders) {
				r.enabled = visible;
			}
			foreach(GameObject sub in arsenal.subjoins.Values) {
				renders = sub.GetComponentsInChildren<Renderer>();
				foreach(Renderer r in renders) {
					r.enabled = visible;
				}
			}
		}
	}
	
	#region RD Methods
	/// <summary>
	/// Records the attack time before forwarding.
	/// </summary>
	public void Shoot(Vector3 from, Vector3 dir, List<TargetHit> targets, int specialAtkType = 0) {
		if(Active) 
		{
			lastAttackTime = Time.time;
			
			behaviour.Shoot(from, dir, targets,specialAtkType);
		}
	}
	/// <summary>
	/// 散弹枪触发 散弹伤害
	/// </summary>
	/// <param name="shoots">Shoots.</param>
	public void MultiShoot(List<ShootHit> shoots) {
		if(Active) {
			behaviour.MultiShoot(shoots);
		}
	}

	public void ThrowGrenade(Vector3 from, Vector3 speed, int grenadeid) {
		if(Active) {
			behaviour.ThrowGrenade(from, speed, grenadeid);
		}
	}
	
	public void ExplodeGrenade(Vector3 from, int grenadeid, int serial) {
		behaviour.ExplodeGrenade(from, grenadeid, serial);
	}

	public void FillBullet() {
		if(Active) {
			behaviour.FillBullet();
		}
	}

	/// <summary>
	/// While viewing, the reload stop goes straight to the weapon, since behaviour is not used
	/// then.
	/// </summary>
	public void FillBulletStop(int times) {
		if(Active) {
			behaviour.FillBulletStop(times);
		} else if(viewing && weapon != null) {
			weapon.FillBulletStop(times);
		}
	}

	public void ChangeWeapon(int weaponpos) {
		if(alive)
			behaviour.ChangeWeapon(roleid, weaponpos);
	}

	/// <summary>
	/// Assumes the current weapon is an AMelee; any other weapon makes the cast throw.
	/// </summary>
	public IEnumerator ThumpKill() {
		if(weapon != null && weapon.IsIdle()) {
			((AMelee)weapon).heavyHit = true;
			yield return StartCoroutine(weapon.FireTask());
		}
		yield return 0;
	}
	
	public void Action(int act) {
        if (alive) {
            behaviour.Action(act);
        }
	}

	/// <summary>
	/// The x and z of the sent vector carry Gravity rather than horizontal speed; y carries the
	/// launch speed.
	/// </summary>
	private void JumpNotify() {
		Vector3 speed = Speed;
		speed.y = velocityY;
		speed.x = speed.z = Gravity;
        if (alive) {
            behaviour.Jump(trans.position, speed);
        }
	}
	#endregion

	
	public void SkillReady(int skillid, Vector3 from, Vector3 dir) {
		if(Active) {
			behaviour.SkillReady(skillid, from, dir);
		}
	}

	public void SkillFire(int skillid, Vector3 from, Vector3 dir, List<int> targets, Vector3 dest) {
		if (Active) {
            behaviour.SkillFire(skillid, from, dir, targets, dest);
        }
	}
	
	/// <summary>
	/// The direction is flattened to the horizontal plane; a positive gap delays the hit, but only
	/// on active objects, since coroutines cannot start on inactive ones.
	/// </summary>
	public void OnHurt(int shooter, TargetDamage damage, Vector3 from, float gap) {
		Vector3 dir = from - trans.position;
		dir.y = 0;

		if(gap > 0 && gameObject.activeInHierarchy) {
			StartCoroutine(DelayHurt(shooter, damage, dir, gap));
		} else {
			OnHurt(shooter, damage, dir);
		}
	}
	private IEnumerator DelayHurt(int shooter, TargetDamage damage, Vector3 dir, float delay) {
		yield return new WaitForSeconds(delay);
		OnHurt(shooter, damage, dir);
	}
	/// <summary>
	/// Raises HurtEvent, plays the hit effect, and for a local zombie or hunter starts knockback
	/// from the shooter's gun values.
	/// </summary>
	private void OnHurt(int shooter, TargetDamage damage, Vector3 dir) {
		if(null != HurtEvent)
			HurtEvent(shooter, dir, damage);
        OnHurt(shooter, damage, dir, trans.position);
		if(isZombie||playerData.IsHunter) {
			if(isUser) {
				recedeDir = dir;
				recedeDir.Normalize();
				float distance = 0, speed = 0;
				PlayerData spd = DataPool.GetPlayerData(shooter);
				if(spd != null) {
					Gun gun = GameData.instance.GetGun(spd.weaponid);
					if(gun != null) {
						distance = gun.bioHit;
						speed = gun.bioHitSpeed;
					}
				}
				// Knockback starts only when the gun gives both a distance and a speed above zero.
				if(distance > 0 && speed > 0) {
					StartCoroutine(RecedeTask(distance, speed));
				}
			}
			Level.RemoveSkillEffect(trans, "Zombie_Recovery");
		}
	}
	/// <summary>
	/// Static, so it can show hit effects without a Warrior; nothing happens when the target is the
	/// local hero or has no player data.
	/// </summary>
	public static void OnHurt(int shooter, TargetDamage damage, Vector3 dir, Vector3 pos) {
		PlayerData spd = DataPool.GetPlayerData(damage.targetid);
		if(spd != null && !DataPool.IsHero(spd.roleid)) {
			Vector3 rolePosition = pos + BeanConverter.toVector3(damage.hitpos);
			// 屏蔽hitpart==0 的洞
			if(damage.hitpart == 0) {
				rolePosition = pos + Vector3.up * 0.75f;
			}
			
			int effect = TipInjure.GetHitEFX(spd, damage.hitpart);
			Level.Instance.AddHitEffect(effect, rolePosition, dir);
			// The hit sound plays only for role ids above 0.
			if(spd.roleid > 0) {
				int audio = TipInjure.GetAudio(spd, effect);
				AudioTools.PlayAudio(audio, rolePosition, 0.85f);
			}
		}
	}
	
	/// <summary>
	/// Remote characters also remove their hunter and skill model effects.
	/// </summary>
	public void OnKilled(int shooter, int killtype) {
		if(null != DeadEvent)
			DeadEvent(shooter, killtype);
		Level.RemoveSkillEffect(trans, "Zombie_Recovery");
		if(!isUser) {
            if (arsenal != null) {
                Level.RemoveHunterEffect(arsenal.BoneSpine2);
            }
            if (skillInfo != null) {
                Level.RemoveSkillEffect(trans, skillInfo.modelEffect);
            }
		}
	}
	
	/// <summary>
	/// The sound source is picked in order: prop, bio property, challenge monster, then a voice
	/// line based on gender and language.
	/// </summary>
	public void PlayDieAudio() {
		if(seekProp != null) {
			AudioTools.PlayAudio(seekProp.deathSoundId);
		} else if(bioProperty != null) {
			AudioTools.PlayAudio(bioProperty.deadAudio);
		} else if(challengeMonster != null) {
			AudioTools.PlayAudio(challengeMonster.deadAudio);
		} else {
			AudioEffects.AudioExtra(Property, "Dying_", gameObject, 1, 3);
        }
	}
	public void Die() {
		if(arsenal!=null)
			arsenal.Drop();
		// Setting Speed through the setter lets the action change fire its events.
		Speed = Vector3.zero;
		Reset(true);
		HitBeforeDie = false;
		if(!isUser) {
			ClientManager.Remove(roleid);
		}
		if(animactionAct != null) {
			animactionAct.Stop();
		}
		DestroyPrevItems(false);
	}
	
	public void Appear(bool appear) {
		ShowRenders(appear);
		ActiveCollider(appear);
		behaviour.EnableComponents(appear);
	}

	/// <summary>
	/// Plays the shield-off action, then shows the armor renderer for 1.2 s when the object is
	/// active.
	/// </summary>
	public void CloseArmor() {
		animactionAct.PlayAction("ShieldOff", -1);
		if(armor != null && gameObject.activeInHierarchy) {
			StartCoroutine(CloseArmor(1.2f));
		}
	}
	private IEnumerator CloseArmor(float delay) {
		armor.enabled = true;
		yield return new WaitForSeconds(delay);
		armor.enabled = false;
	}

	/// <summary>
	/// Used both by Init (alive) and by Die; with isDie it disables colliders and marks and turns
	/// off Update.
	/// </summary>
	public void Reset(bool isDie) {
		if(passiveBuff != null) {
			StopCoroutine(passiveBuff.Coroutine);
			passiveBuff.Release();
			passiveBuff = null;
		}

        ActiveCollider(!isDie);
        ResetRecede();
		ResetSkills();

		if(isDie) {
			RemoveFriendMark();
			RemoveC4Mark();
			RemoveMatrixMark();
			enabled = false; // 死亡后 不需要再进行逻辑计算了
		}
		if(OnReset != null) {
			OnReset(this);
		}
		// Every life task is stopped and released with false, and then the dictionary is emptied.
		foreach(KeyValuePair<Type, LifeTask> kv in lifeTasks) {
            StopCoroutine(kv.Value.Coroutine);
            kv.Value.Release(false);
		}
        lifeTasks.Clear();
	}

    /// <summary>
    /// Besides the colliders, it zeroes vertical speed and counters, clears all motion flags, and
    /// forces Stand and Idle so listeners receive them.
    /// </summary>
    private void ActiveCollider(bool enable) {
        foreach (Collider c in colliders) {
            c.enabled = enable;
        }
        velocityY = 0.0f;
        poseIndex = jumpIndex = 0;
        hovering = cricking = jumping = crouchChanging = crouching = false;
        ChangePose(EPose.Stand, true);
        ChangeMove(EAction.Idle, true);
		if(enable && !isUser && animactionAct != null) {
			animactionAct.Stop();
			animactionAct.EnterIdle();
		}
    }

	/// <summary>
	/// Forces the map's footstep audio again before notifying the behaviour.
	/// </summary>
	public void OnRelive() {
		SetDefaultStep(true);
		behaviour.OnRelive();
	}

	public void OnFillBullet() {
		if(weapon != null) {
			weapon.FillBulletBegin();
		}
	}
	public void OnFillBulletStop(int times) {
		if(weapon != null) {
			weapon.FillBulletStop(times);
		}
	}

	/// <summary>
	/// Action codes 3 and 2 stand and crouch, matching those that doUpDown sends; 4 reports an
	/// empty clip.
	/// </summary>
	public void OnAction(int act) {
		switch(act) {
		case 3: Stand(); break;
		case 2: Crouch(); break;
		case 4: {
			if(weapon != null) {
				weapon.ClipEmpty();
			}
			break;
		}
		}
	}

	/// <summary>
	/// The synced position and speed are ignored; the local jump sequence runs instead.
	/// </summary>
	public void OnJump(Vector3 from, Vector3 speed) {
		Jump();
	}
	
	public bool crouching { get; private set; }
	public bool crouchChanging { get; private set; }
	private int jumpingInt = 0;
	/// <summary>
	/// The parity of jumpingInt is the flag; the setter increments only on a real change, so the
	/// count records toggles.
	/// </summary>
	public bool jumping {
		get { return (jumpingInt & 1) != 0; }
		private set {
			if((jumpingInt & 1) != 0 == value) {
				return;
			}
			jumpingInt++;
		}
	}
	
	public bool Stand() {
		return ChangePose(false);
	}
	public bool Crouch() {
		return ChangePose(true);
	}
	
	/// <summary>
	/// Only flips the flag and plays the animation; heights and colliders stay as they are.
	/// </summary>
	public void StandInView() {
		if(crouching) {
			crouching = false;
			gameObject.GetComponent<AnimationAct>().PlayCrouchUp();
		}
	}
	public void CrouchInView() {
		if(!crouching) {
			crouching = true;
			gameObject.GetComponent<AnimationAct>().PlayCrouchDown();
		}
	}
	/// <summary>
	/// The local player cannot stand without headroom or change pose during the landing sway, and
	/// cannot change pose while jumping; robots also wait for a running change; remote players
	/// always report success.
	/// </summary>
	private bool ChangePose(bool crouch) {
		if(isUser && (!crouch && !hasStandSpace || cricking)) {
			return false;
		}
		if(isUser) {
			if(crouching != crouch && !jumping) {
				StartCoroutine(doUpDown(crouch));
				return true;
			}
		} else if(isRobot) {
			if(crouching != crouch && !crouchChanging && !jumping) {
				StartCoroutine(doUpDown(crouch));
				return true;
			}
		} else {
			if(crouching != crouch) {
				StartCoroutine(doUpDown(crouch));
			}
			return true;
		}
		return false;
	}
	private int poseIndex = 0;
	private int curPosIdx = 1;
	/// <summary>
	/// Interpolates heights for 0.1 s; a newer call raises poseIndex, which ends this loop without
	/// finishing.
	/// </summary>
	private IEnumerator doUpDown(bool crouched) {
		int tmpIndex = poseIndex = poseIndex + 1;
		crouchChanging = true;
		// crouching is set first so the From/To properties below point from the old pose to the
		// new one.
		crouching = crouched;
		Action(crouched ? 2 : 3);
		float time = Time.time;
		float duration = crouched ? 0.1f : 0.1f;
		float lerp = 0;
		while(tmpIndex == poseIndex && lerp <= 1) {
			bodyHeight = Mathf.Lerp(BodyHeightFrom, BodyHeightTo, lerp);
			viewHeight = Mathf.Lerp(ViewHeightFrom, ViewHeightTo, lerp);
			nameHeight = Mathf.Lerp(NameHeightFrom, NameHeightTo, lerp);
			TraitHeights();
			yield return 0;
			lerp = (Time.time - time) / duration;
		}
		// Only the latest call snaps to the final heights and publishes the pose.
		if(tmpIndex == poseIndex) {
			bodyHeight = BodyHeightTo;
			viewHeight = ViewHeightTo;
			nameHeight = NameHeightTo;
			TraitHeights();
			ChangePose(crouched ? EPose.Crouch : EPose.Stand);
		}
		if(tmpIndex == poseIndex) {
			crouchChanging = false;
		}
	}
	/// <summary>
	/// The center is kept at half the height so the bottom stays at the feet.
	/// </summary>
	private void ResizeController(float h) {
		if(controller != null) {
			controller.height = h;
			Vector3 center = controller.center;
			center.y = h * 0.5f;
			controller.center = center;
		}
	}
	private void ResizeCapsuleCollider(float h) {
		if(capsuleCollider != null) {
			capsuleCollider.height = h;
			capsuleCollider.center = h * 0.5f * Vector3.up;
			if(!isUser) {
				// Remote crouched capsules are shifted forward. Example: h 1.14 and BodyHeight 1.7
				// give 0.067.
				capsuleCollider.center += crouching ? 0.1f * Vector3.forward * h / BodyHeight : Vector3.zero;
			}
		}
	}
	private void RepositionLook(float h) {
		if(lookat != null) {
			lookat.localPosition = Vector3.up * h;
		}
	}
	private void RepositionName(float h) {
		if(namecard != null) {
			// The name tag sits 0.1 m forward and 0.05 m to the right of its height.
			namecard.localPosition = Vector3.up * h + 0.1f * Vector3.forward + CrickSwing * Vector3.right;
		}
	}
	/// <summary>
	/// Crouch height is a fixed 1.14 m; the eye height is scaled by the same ratio.
	/// </summary>
	private float BodyHeightFrom { get { return crouching ? BodyHeight : 1.14f; } }
	private float BodyHeightTo { get { return crouching ? 1.14f : BodyHeight; } }
	private float ViewHeightFrom { get { return crouching ? ViewHeight : ViewHeight * 1.14f / BodyHeight; } }
	/// <summary>
	/// Example: 1.5236 · 1.14 / 1.7 ≈ 1.022 m of eye height when crouched.
	/// </summary>
	private float ViewHeightTo { get { return crouching ? ViewHeight * 1.14f / BodyHeight : ViewHeight; } }
	private float NameHeightFrom { get { return crouching ? NameHeight : 1.25f; } }
	private float NameHeightTo { get { return crouching ? 1.25f : NameHeight; } }
	
	/// <summary>
	/// The local player cannot jump while already jumping, under a low ceiling, airborne or
	/// crouched; other characters always jump.
	/// </summary>
	public bool Jump() {
		if(isUser && (jumping || NonJumpSpace)) {
			return false;
		}
		if(isUser && (hovering || crouching)) {
			return false;
		}
		if (seekProp != null) {
			AudioTools.PlayAudio(seekProp.jumpSoundId, trans.position, 1.0f);
		}
		StartCoroutine(DoJump());
		return true;
	}
	
	private int jumpIndex = 0;
	/// <summary>
	/// Each call takes a new jumpIndex, so a later jump or Reset makes the older one skip its
	/// remaining steps.
	/// </summary>
	private IEnumerator DoJump() {
		int tmpIndex = jumpIndex = jumpIndex + 1;
		jumping = true;
		ChangePose(EPose.Jump);
		PlayStepAudio(false);
		if(!isUser) {
			if(animactionAct != null) {
				animactionAct.JumpUp();
			}
			if(isRobot && navMeshAgent != null && navMeshAgent.enabled) {
				navMeshAgent.Stop();
				navMeshAgent.enabled = false;
			}
		} else {
			// During its jump the local player's controller is 1.6 m tall.
			bodyHeight = 1.6f;
			ResizeController(bodyHeight);
		}
		// The launch speed comes from Consts.VelocityJump with JumpHeight and Gravity, and is sent
		// out right away.
		float velocity = Consts.VelocityJump(JumpHeight, Gravity);
		velocityY = velocity;
		JumpNotify();

        // Waits while the character is still rising; each kind of character lowers velocityY on
        // its own update path.
        while(jumpIndex == tmpIndex && velocityY > 0){
			yield return 0;
		}
		float peakTime = velocity / Gravity; // 跳跃到最高点的时间
		float time = Time.time;
        float downTime = peakTime;
		// Probes downward for up to 10 s; the first hit within JumpHeight sets downTime from
		// Util.FreeFallTime using the current speed, the distance plus 0.2, and gravity.
		while(jumpIndex == tmpIndex && Time.time < time + 10) {
			Ray ray = new Ray(trans.position + 0.36f * Vector3.up,
			                  -Vector3.up);
			RaycastHit hitInfo;
			if(Physics.SphereCast(ray, radius, out hitInfo, JumpHeight)) {
				downTime = Util.FreeFallTime(velocityY, hitInfo.distance + LandTime, Gravity);
				break;
			}
			yield return 0;
		}
		// The local player restores its height and waits until Update sees ground.
		if(isUser) {
			bodyHeight = BodyHeightTo;
			ResizeController(bodyHeight);
			while(hovering) {
				yield return 0;
			}
		} else {
			// Remote players time their animations: the landing comes 0.2 s before the estimated
			// touchdown, followed by a further 0.47 s wait.
			if(jumpIndex == tmpIndex) {
				yield return new WaitForSeconds(downTime - LandTime);
				if(animactionAct != null) {
					animactionAct.JumpDown();
				}
			}
			if(jumpIndex == tmpIndex) {
				yield return new WaitForSeconds(RiseTime  + LandTime);
			}
		}
		
		if(jumpIndex == tmpIndex && alive) {
			if(isUser) {
				Ray ray = new Ray(trans.position + 0.36f * Vector3.up,
				                  -Vector3.up);
				RaycastHit hitInfo;
				if(Physics.SphereCast(ray, radius, out hitInfo, JumpHeight)) {
					GameObject go = hitInfo.transform.gameObject;
					int layer = go.layer;
					// Landing on a static object on layer 2 or 20 adds 20 to the same counter that
					// Update raises.
					if(go.isStatic)
					{
						if(layer == 2 || layer == 20)
						{
							hackLayerCounts += 20;
						}
					}
				}
			} else {
				if(animactionAct != null) {
					animactionAct.JumpFinish();
					animactionAct.EnterIdle();
				}
				if(isRobot && navMeshAgent != null) {
					navMeshAgent.enabled = true;
					navMeshAgent.Resume();
				}
			}
			// Forces the current action again so listeners get it after the jump pose.
			ChangePose(EPose.Stand);
			ChangeMove(action, true);
			FallAudio();
		}
		if(jumpIndex == tmpIndex) {
			jumping = false;
			action = EAction.Idle;
		}
	}
	
	/// <summary>
	/// Props make no footsteps; false bumps stepIndex, which ends any running step loop.
	/// </summary>
	public void PlayStepAudio(bool playing, float delay = 0) {
		if(seekProp != null) {
			return;
		}
		if(playing) {
			StartCoroutine(StepAudio(delay));
		} else {
			stepIndex++;
		}
	}
	private void FallAudio() {
        if(stepAudio == null || seekProp != null) {
			return;
		}
		AudioManager.ConfigAudio(audio, stepAudio.clip, false, stepAudio.volume, 0.5f);
        audio.Play();
	}

	private int stepIndex = 0;
	private float stepTime = 0;
	/// <summary>
	/// Loops while running at the clip's gap; stepTime keeps overlapping loops from playing faster
	/// than one step per gap.
	/// </summary>
	private IEnumerator StepAudio(float delay)
    {
        if(stepAudio == null) {
            yield break;
        }

        if (delay > 0) {
            yield return new WaitForSeconds(delay);
        }
		int index = stepIndex = stepIndex + 1;
        AudioManager.ConfigAudio(audio, stepAudio.clip, false, stepAudio.volume, 1);

		while(index == stepIndex && running)
        {
			if(Time.time > stepTime + stepAudio.gap) {
                audio.Play();
				stepTime = Time.time;
			}
			yield return new WaitForSeconds(stepAudio.gap);
		}
	}

	public bool paused;
	
	BioProperty bioProperty;
	ChallengeMonster challengeMonster;
	/// <summary>
	/// Without force, an existing stepAudio is kept.
	/// </summary>
	private void SetDefaultStep(bool force) {
		if(stepAudio == null || force) {
			stepAudio = AudioTools.FromAudio(DataPool.CurrentMap.stepAudio);
		}
	}

	public void AttachFriendMark() {
		// Marks are hung on the name card at the given heights; the friend mark uses 0.15.
		Util.AttachMark(namecard, "FriendMark", LowTime);
	}
	
	public void RemoveFriendMark() {
		Util.RemoveMark(namecard, "FriendMark");
	}
	
	public void AttachC4Mark() {
		Util.AttachMark(namecard, "C4Mark", 0.35f);
	}
	
	public void RemoveC4Mark() {
		Util.RemoveMark(namecard, "C4Mark");
	}
	
	public void AttachMatrixMark() {
		Util.AttachMark(namecard, "Muti_Mark", 0.3f);
	}
	
	public void RemoveMatrixMark() {
		Util.RemoveMark(namecard, "Muti_Mark");
	}
	
	/// <summary>
	/// The stored speed: for the local player it is blended from input, for others it is set
	/// directly.
	/// </summary>
	public Vector3 _speed;
	
	private float armorSpeedDown;
	private float speedAcc = 0; // 天赋加速
	
	private Role _role;
	private int _side;
	
	private bool _isRobot;
	private PlayerData playerData;
	
	/// <summary>
	/// The uppercase fields are the standing base heights and the lowercase ones the current
	/// heights; Traits sets both sets.
	/// </summary>
	private float BodyHeight = 1.7f;
	private float ViewHeight = 1.5236f;
	private float NameHeight = 1.8f;
	private float bodyHeight = 1.7f;
	private float viewHeight = 1.5236f;
	private float nameHeight = 1.8f;
	
	/// <summary>
	/// Fires MoveChangeEvent only on a change unless force is set.
	/// </summary>
	private void ChangeMove(EAction a, bool force = false) {
		if(action != a || force) {
			action = a;
			if(null != MoveChangeEvent)
				MoveChangeEvent(action);
		}
	}
    /// <summary>
    /// Fires PoseChangeEvent only on a change unless force is set.
    /// </summary>
    private void ChangePose(EPose p, bool force = false) {
		if(pose != p || force) {
			pose = p;
			if(null != PoseChangeEvent)
				PoseChangeEvent(pose);
		}
	}
	
	private Transform lookat;
	private Transform mainCamera;
	/// <summary>
	/// Props take their height and radius from the prop data, with eye height clamped to 0.3 to 2
	/// and the name 0.2 above; others use gender-based heights, and camp 4 uses the capsule's
	/// height.
	/// </summary>
	private void Traits() {
		if(seekProp != null) {
			bodyHeight = seekProp.height;
			viewHeight = Mathf.Clamp(seekProp.cameraHigh, 0.3f, 2);
			nameHeight = bodyHeight + LandTime;
            if(controller != null) {
				controller.radius = seekProp.radius;
			}
            if(capsuleCollider != null) {
				capsuleCollider.radius = seekProp.radius;
			}
		} else {
			if(controller != null) {
				controller.radius = radius;
			}
			if(capsuleCollider != null) {
				capsuleCollider.radius = radius;
			}
			bodyHeight = BodyHeight = gender == 0 ? 1.65f : 1.7f;
			viewHeight = ViewHeight = gender == 0 ? 1.5125f : 1.5236f;
			nameHeight = NameHeight = gender == 0 ? 1.75f : 1.8f;
			if(_role.camp == 4 && capsuleCollider != null) {
				bodyHeight = capsuleCollider.height;
				viewHeight = capsuleCollider.height * 0.9f;
				nameHeight = capsuleCollider.height + 0.2f;
			}
		}
		TraitHeights();
	}
	/// <summary>
	/// Pushes the current heights into the controller, capsule, look point, name card and ViewBody.
	/// </summary>
	private void TraitHeights() {
		ResizeController(bodyHeight);
		ResizeCapsuleCollider(bodyHeight);
		RepositionLook(viewHeight);
		RepositionName(nameHeight);
		if(ViewBody != null) {
			ViewBody.localPosition = new Vector3(0, viewHeight - LowTime, LandTime);
		}
	}

	private int crickIndex = 0;
	/// <summary>
	/// Bobs the look point down and back over CrickTime. Example: at lerp 0.25, wave = -0.05 · 0.75
	/// · sin(π/2) = -0.0375 m.
	/// </summary>
	private IEnumerator CrickCamera() {
		int tmpIndex = crickIndex = crickIndex + 1;
		crickElapse = 0;
		while(alive && cricking && tmpIndex == crickIndex) {
			if(crickElapse >= CrickTime) {
                RepositionLook(viewHeight);
                yield break;
            }
			float lerp = crickElapse / CrickTime;
			float wave = -CrickSwing * (1-lerp) * Mathf.Sin(2 * Mathf.PI * lerp);
			RepositionLook(viewHeight + wave);
			yield return 0;
			crickElapse += Time.deltaTime;
		}
		// When the sway ends early, elapse is set to CrickTime so that VelocityRatio no longer
		// applies.
		if(tmpIndex == crickIndex) {
			crickIndex = 0;
			crickElapse = CrickTime;
		}
	}
	
	protected float healSpeed;
	protected float healWait = float.MaxValue;
	protected float recedeTime = 0;
	protected float recedeElapse = float.MaxValue;
	protected Vector3 recedeDir = Vector3.zero;
	protected Vector3 recedeSpeed = Vector3.zero;
	protected float skillActiveTime = float.MinValue;
	protected float skillRecedeRate = 1;
	protected float behitTime = float.MinValue;
	internal float skillSpeedPlus = 0;
	
	private int recedeIndex = 0;
	/// <summary>
	/// Knockback speed falls off as 1 - rate². Example: speed 4 and time 0.5 at rate 0.8 give 3.2
	/// m/s over 0.4 s; at 0.2 s the speed is 3.2 · 0.75 = 2.4 m/s.
	/// </summary>
	private IEnumerator RecedeTask(float time, float velocity) {
		int tmpIndex = recedeIndex = recedeIndex + 1;
		recedeElapse = 0;
		velocity *= skillRecedeRate;
		recedeTime = time * skillRecedeRate;
		while(alive && tmpIndex == recedeIndex && recedeElapse < recedeTime) {
			float rate = recedeElapse / recedeTime;
			recedeSpeed = velocity * (1 - rate * rate) * recedeDir;
			yield return 0;
			recedeElapse += Time.deltaTime;
		}
		if(tmpIndex == recedeIndex) {
			ResetRecede();
		}
	}
	
	internal BioSkill skillInfo;
	/// <summary>
	/// Fog scales gravity from this base; ResetSkills sets gravity back to the literal 10.
	/// </summary>
	protected float GravityInit = 10;
	private void ResetRecede() {
		recedeTime = 0;
		recedeElapse = 0;
		recedeSpeed = Vector3.zero;
		recedeDir = Vector3.zero;
	}
	/// <summary>
	/// Clears skill effects and the skill counters, and shows the character as visible again.
	/// </summary>
	private void ResetSkills() {
		skillRecedeRate = 1;
		skillSpeedPlus = 0;
		Gravity = 10;
		rageIndex = 0;
		steelIndex = 0;
		Invisible = false;
		fogIndex = 0;
		skillInfo = null;
		Level.RemoveSkillEffect(trans, "Zombie_Recovery");
	}

    internal ItemModeLogic.PassiveBuff passiveBuff;
	private float lastAttackTime;
	protected float velocityY;
	private float lastForceGroundCheckTime;
	protected GameObject propItemObj;
	protected Transform cachedPropTrans;
	protected Transform propChild;
	protected bool tryPropHit = false;
	protected Map curMap = null;
	private bool recursive;
	[HideInInspector]
	public GameObject cachedGo;
	#region INFO
	/// <summary>
	/// One static path is shared by every Warrior for Destination's path queries.
	/// </summary>
	private static readonly NavMeshPath path = new NavMeshPath();
	
	/// <summary>
	/// The time at which the landing sway ends.
	/// </summary>
	protected float groundTime = 0;

	protected bool cricking;
	
	protected float crickElapse = 0;
	
	/// <summary>
	/// 悬空状态
	/// </summary>
	protected bool hovering = false;
	private AnimationAct animactionAct;
	#endregion
	
	#region MOVEMENT
	
	
	[HideInInspector]
	public Vector3 destination;
	
	[HideInInspector]
	public Vector3 groundNormal;
	[HideInInspector]
	public Vector3 lastGroundNormal = Vector3.up;

	/// <summary>
	/// The raw input speed from the Speed setter, which the local player blends toward.
	/// </summary>
	protected Vector3 touchVelocity = Vector3.zero;
	private int lastUnderneethLayer;
	/// <summary>
	/// Reset in OnEnable; raised in Update and DoJump.
	/// </summary>
	private int hackLayerCounts;
	#endregion
	
}
