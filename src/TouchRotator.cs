/*
 * Turns drags on the right half of the screen, or gamepad input via Rotate, into camera pitch and
 * yaw, and runs the fire button through the TriggerTask coroutine. Set rotates transObject alone,
 * or with rootRotate on, gives yaw to the warrior and pitch to transObject. In that mode
 * LateUpdate also pulls the camera in front of blocking geometry. FixedUpdate looks for a target
 * through DetectAssistor or a center-screen raycast and shows it on TargetPanel. Update turns
 * transObject toward DetectAssistor.HitPoint while detection or focusTime lasts, and
 * curentRotation is the state these share.
 */
using System;
using UnityEngine;
using System.Collections;
public class TouchRotator : TouchRecorder
{
    public static bool rootRotate = false;
    /// <summary>
    /// Holds pitch in x and yaw in y, in degrees; Set keeps both within RotatorLimit and keeps z at
    /// 0.
    /// </summary>
    Vector3 curentRotation;
    Warrior warrior;
    internal AWeapon weapon
    {
        get
        {
            return warrior.weapon;
        }
    }
    public float					sensitivity;
	public AnimationCurve			sensitivityCurve;
	public Transform				transObject;
	Transform cachedTrans;
	
	bool						shooting;
	bool						pressing;
	/// <summary>
	/// While TriggerTask runs, fading or pressing is always true, so _OnTouchBegin starts no second
	/// copy. OnDisable clears all three and stops coroutines, so the next touch restarts it.
	/// </summary>
	bool						fading;
	
	public static TouchRotator Instance;
	Rect screenRect;
	Transform cameraTrans;
	/// <summary>
	/// Holds the seconds left of forced aim assist. It is set to 1 on each detection, counted down
	/// in Update, and zeroed in FixedUpdate when DetectAssistor disallows it.
	/// </summary>
	float focusTime;

	public void Awake()
	{
		Instance = this;
		cachedTrans = transform;
		// An eventMask of 0 stops this camera from sending mouse events to colliders.
		GetComponent<Camera>().eventMask = 0;
		VirtualPanel.Init ();
		screenRect = ScreenAligner.GetScreeenRect( RectType.rightHalf );
	}
	
	public	void Start()
	{
		warrior = NGUITools.FindInParents<Warrior>( gameObject );
		ResetRotation();
	}
	
	public	void OnDestroy()
	{
		Instance = null;
        rootRotate = false;
	}
	
	public void ResetRotation()
	{
		curentRotation = transObject.transform.localRotation.eulerAngles;
	}

    public void ConvertRotation()
    {
        if (rootRotate)
        {
            // With rootRotate on, the stored yaw is taken from the warrior's world yaw and
            // transObject keeps only pitch. With it off, the stored yaw is zeroed, so the next Set
            // rotates transObject from yaw 0.
            curentRotation.y = Util.NormlizeAnge(warrior.trans.eulerAngles.y);
            warrior.trans.localRotation = Quaternion.Euler(0f, curentRotation.y, 0f);
            transObject.localRotation = Quaternion.Euler(curentRotation.x, 0f, 0f);
        }
        else
            curentRotation.y = 0;
    }
    
    public	void OnEnable()
	{
		ResetRotation();
		TouchManager.Instance.RegisterIntestRect(screenRect, gameObject, true);
	}
	
	public	void OnDisable()
	{
		shooting = fading = pressing = false;
		cameraTrans = null;
		StopAllCoroutines();
		if( TouchManager.Instance != null )
		{
			TouchManager.Instance.UnRegisterIntestRect( screenRect, gameObject );
		}
	}
	
	protected bool isDetecting 
	{ 
		get 
		{ 
			// Detection runs only while rootRotate is off and a touch or a nonzero Rotate input is
			// active.
			return !rootRotate && (isTouching || isRotating);
		} 
	}
    public	void FixedUpdate()
    {
		if( client.DataPool.IsDarkMode )		//in the dark mode
		{
			return ;
		}
		if( client.DataPool.IsHideSeek )		//hideseek
		{
			return ;
		}
		Warrior enemy = null;
		// Detection runs when auto aiming is on while the player is turning, or on its own while
		// focusTime remains.
		if ((isDetecting && client.DataPool.AutoAiming)
			|| focusTime > 0 )
		{
			enemy = DetectAssistor.Detecting();
			if (DetectAssistor.Detected)
			{
				focusTime = 1f;
			}
			if( enemy != null && !enemy.Invisible && !UserManager.isOwner( enemy.roleid ))
			{
				TargetPanel.Instance.Show( enemy.roleid );
				//引导"瞄准敌人"
                if (AGreenGuider.GuideAimPursue)
                {
                    AGreenGuider.TaskComplete();
                }
			}
			else if (TargetPanel.Instance != null)
			{
				TargetPanel.Instance.Hide();
			}
			
		}
		// The center-screen raycast decides the panel only when the assist found no warrior.
		if (enemy == null)
		{
			AimAt();
		}
		if (focusTime > 0 && !DetectAssistor.Allowable)
		{
			focusTime = 0f;
		}
    }
	
	void AimAt()
	{
		if( base.enabled && warrior != null && warrior.alive && Camera.main!=null )
		{
			RaycastHit hit;
			Ray ray = Consts.ScreenCenterRay;
			// The mask covers layers 0, 16 and 20, so any of them can block the ray, but only a
			// first hit on layer 16 is checked for a warrior.
			if (Physics.Raycast(ray, out hit, 100, 1 << 20 | 1 << 16 | 1) 
				&& hit.collider.gameObject.layer == 16)
			{
				GameObject root = NGUITools.GetRoot(hit.collider.gameObject);
				Warrior war = root.GetComponent<Warrior>();
				// In dancing mode only warriors on the hero's side qualify. Without roomInfo, any
				// live, visible warrior the player does not own qualifies.
				if (war != null && war.alive && !war.Invisible && !UserManager.isOwner( war.roleid )
				    && (CurrentRoom.instance.roomInfo == null 
				    || CurrentRoom.instance.roomInfo.gamemode != GameMode.dancing
				    || war.side == client.DataPool.HeroSide) )
				{
					TargetPanel.Instance.Show( war.roleid );
					return;
				}
			}
		}
		// Every path that does not show a target falls through to here and hides the panel.
		if( TargetPanel.Instance != null )
		{
			TargetPanel.Instance.Hide();
		}
	}

	public void Update()
	{
		// The Aimed and hide-seek states keep the view from being steered, and focusTime does not
		// count down in either state.
		if (DetectAssistor.Aimed)
		{
			return;
		}
		if (client.DataPool.IsHideSeek)
		{
			return;
		}
		if (focusTime > 0)
			focusTime -= Time.deltaTime;
		if ((isDetecting && DetectAssistor.Detected) || focusTime > 0)
		{
			if (cameraTrans == null)
				cameraTrans = Camera.main.transform;
			Vector3 forward = DetectAssistor.HitPoint - cameraTrans.position;
			Quaternion target = Quaternion.LookRotation(forward);
			float angle = Quaternion.Angle(transObject.localRotation, target);
			// Below 0.01 degrees the view counts as on target, which also keeps the divisor below
			// away from zero.
			if (angle < 0.01f)
			{
				return;
			}
			float speed = DetectAssistor.FocusSpeed(forward.magnitude);
			// Dividing speed times deltaTime by the angle makes Lerp turn a fixed amount per
			// second. For example, a speed of 90 over 0.02 s with a 30 degree gap gives t = 0.06,
			// roughly 1.8 degrees.
			transObject.localRotation = Quaternion.Lerp(transObject.localRotation, target, speed * Time.deltaTime / angle);
			// The stored angles follow the assisted turn, so the next drag continues from it.
			curentRotation = transObject.localRotation.eulerAngles;
		}
	}

	protected int BlockMask = 1 << 20 | 1;
	protected void LateUpdate()
	{
        if (rootRotate)
        {
            RaycastHit hit;
            // Casts back from the pivot to the wanted distance plus 0.1. On a hit the camera sits
            // 0.1 in front of the obstacle; for example, a hit at 1.5 places it 1.4 back.
            if (Physics.Raycast(transObject.position, -cachedTrans.forward, out hit, HideSeek.CameraDis + 0.1f, BlockMask))
            {
                cachedTrans.localPosition = Vector3.back * (hit.distance - 0.1f);
            }
            else
            {
                cachedTrans.localPosition = Vector3.back * HideSeek.CameraDis;
            }
        }
	}
	
	bool isRotating;
	
	public void Rotate(Vector2 dir)
	{
		// The squared length, capped at 1, shapes the response. A 0.5 tilt gives 0.25, and the
		// vector is multiplied by 0.25 squared, 0.0625, so small tilts turn slowly.
		float dist = dir.sqrMagnitude;
		if (dist > 1f)
		{
			dist = 1f;
			dir.Normalize();
		}
		isRotating = dist>0f;
		dir *= dist * dist * GlobalConfigs.RotateGamePad * Time.deltaTime;

        Set(dir.y, dir.x);
	}

	/// <summary>
	/// Holds the start time of the current touch, is reset to float.MaxValue on release, and is
	/// handed to Assistor.CalcSensitivity on each move.
	/// </summary>
	float firstTouchTime = float.MaxValue;
    protected override void _OnTouchBegin(TouchInfo touchInfo)
    {
        base._OnTouchBegin(touchInfo);
		firstTouchTime = Time.time;
		if (!fading && !shooting && !pressing) 
		{
			StartCoroutine (TriggerTask ());
		}
        VirtualPanel.Press(true, currentTouchPos);
    }

    protected override void _OnTouchEnd(TouchInfo touchInfo)
    {
		base._OnTouchEnd (touchInfo);
		firstTouchTime = float.MaxValue;
        VirtualPanel.Press(false, currentTouchPos);
    }

    protected override void _OnTouchMove(TouchInfo touchInfo)
    {
        var deltaMove = touchInfo.deltaMove;
        // Touch speed per axis is the delta per second divided by Util.Dpi. The resulting turn is
        // also divided by Dpi, and the vertical part becomes pitch.
        var dt = Time.deltaTime * Util.Dpi;
        var velocityX = Math.Abs(deltaMove.x / dt);
        var velocityY = Math.Abs(deltaMove.y / dt);
		float tx = Assistor.CalcSensitivity(velocityX, GlobalConfigs.RotateSpeedX, firstTouchTime) * touchInfo.deltaMove.x / Util.Dpi;
		float ty = Assistor.CalcSensitivity(velocityY, GlobalConfigs.RotateSpeedY, firstTouchTime) * touchInfo.deltaMove.y / Util.Dpi;
        Set(ty, tx);
    }

    private void Set(float pitch, float yaw)
    {
        if (warrior.weapon != null)
        {
            // Zoom divides both angles, so a zoom of 4 turns a quarter as far for the same drag.
            pitch /= warrior.weapon.Zoom;
            yaw /= warrior.weapon.Zoom;
        }
        // Stored angles may come from eulerAngles in 0..360, so they pass through
        // Util.NormlizeAnge before RotatorLimit clamps them.
        curentRotation.x = Util.NormlizeAnge(curentRotation.x);
        curentRotation.y = Util.NormlizeAnge(curentRotation.y);
        // Pitch is subtracted, so an upward drag lowers the Euler x, which in Unity's convention
        // tilts the view up.
        curentRotation.x = RotatorLimit.ClampPitch(curentRotation.x - pitch);
        curentRotation.y = RotatorLimit.ClampYaw(curentRotation.y + yaw);
		curentRotation.z = 0;
        if (rootRotate)
        {
            warrior.trans.localRotation = Quaternion.Euler(0f, curentRotation.y, 0f);
            transObject.localRotation = Quaternion.Euler(curentRotation.x, 0f, 0f);
        }
        else
        {
            transObject.localRotation = Quaternion.Euler(curentRotation);
        }
	}
    
    /// <summary>
    /// Runs once per frame while the component is enabled. On a touch's first frame, shooting is
    /// set by whether the touch landed inside the trigger region. After a release the region
    /// shrinks to 70%, then eases back toward full size at a rate of 6 per second. While shooting,
    /// the coroutine starts the weapon's prepare or attacks when the weapon is idle. On release, a
    /// weapon still preparing is fired and a release_auto weapon recovers.
    /// </summary>
    private IEnumerator TriggerTask()
    {
		bool draging = false;
        pressing = true;
        fading = true;
        shooting = false;
		float factor = 1f;
        while (enabled)
        {
			factor = Mathf.Lerp( factor, 1f, Time.deltaTime * 6 );
			
            if (!isTouching)
            {
                if (pressing)
                {
                    pressing = false;
                    fading = true;
					factor = 0.7f;
					// Without movable controls, the region snaps back to LLayout.TriggerRect after
					// each release.
					if( !GameOptions.IsMovable )
					{
						TriggerPanel.Region = LLayout.TriggerRect;
					}
                    if (weapon != null && Status.HasFire)
                    {
						if( shooting || draging )
						{
	                        if ( weapon.HasPrepare && weapon.Praparing )
	                        {
	                            weapon.Attack();
	                        }
						}
						if( shooting || draging )
						{
	                        if ( weapon.shootType == WeaponMode.release_auto )
	                        {
	                               weapon.Recover();
	                        }
						}
                    }
                }
                else
                {
					shooting = false;
                }
				draging = false;
            }
            else
            {
                if (!draging)
                {
                    var region = TriggerPanel.Region;
                    var curCenter = (Vector2)region.center;
					// For example, a 100x60 region at 70% accepts touches within 35 horizontally
					// and 21 vertically of its center.
					shooting = Mathf.Abs(curCenter.x - currentTouchPos.x) < region.width * factor / 2
                        && Mathf.Abs(curCenter.y - currentTouchPos.y) < region.height * factor / 2;
                    draging = true;
                }

                if (shooting && weapon != null && Status.HasFire)
				{
					if (weapon.HasPrepare)
					{
						// Prepare starts only on the first touched pass after a start or release,
						// because fading is set false just below.
						if (fading && 
							!weapon.Praparing && weapon.IsIdle() )
						{
							weapon.Prepare(true, false);
						}
					}
					else if (weapon.IsIdle())
					{
						weapon.Attack();
					}
                }
                fading = false;
				pressing = true;
                // Following the finger keeps the region centered under a held fire touch; in the
                // movable layout it follows any touch.
                if (shooting || GameOptions.IsMovable)
                {
                    TriggerPanel.Region.center = currentTouchPos;
                }
            }
            
			if( GameOptions.IsMovable )		//叠加自定义操作按键的显示
			{
                var x = currentTouchPos.x;
                var y = currentTouchPos.y;
                TriggerPanel.Instance.Draw(1f, x, y, shooting);
			}
            yield return 0;
        }
    }
    public void ResetTouchPos()
    {
        currentTouchPos = TriggerPanel.Region.center;
    }
}
