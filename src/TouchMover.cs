/*
 * Turns a drag in its screen region, or a gamepad direction passed to Move, into the warrior's
 * ground velocity, and drives the on-screen stick and LeftVirtualTouch as well. SetVelocity zeroes
 * the speed when movement is blocked, the warrior is dead, or the input is under 16 units.
 * Otherwise it picks crouch, walk or run speed and maps the 2D input onto the ground plane as seen
 * from directionProvider.
 */
using UnityEngine;
using System;
public class TouchMover : TouchRecorder
{
	public RectType alignRectType;
	public Transform directionProvider;
	Warrior warrior;
	Rect screenRect;
	public static TouchMover Instance;
	Vector3 forward;
	Vector3 right;
	
	public void Awake()
	{
		// The region is fixed in Awake, so OnEnable and OnDisable register and unregister the same
		// rect.
		screenRect = ScreenAligner.GetScreeenRect( alignRectType );
	}
	public void Start()
	{
		Instance = this;
		LeftVirtualTouch.Init ();
		warrior = GetComponent<Warrior>();
		warrior.Speed = Vector3.zero;
	}

	public	void	OnDestroy()
	{
		Instance = null;
	}

	public	void OnEnable()
	{
		TouchManager.Instance.RegisterIntestRect( screenRect, gameObject, true);
	}
	
	public	void OnDisable()
	{
		if (warrior)
			warrior.Speed = Vector3.zero;
		if (RockerPanel.Instance != null)
			RockerPanel.Instance.Drop();
		if (TouchManager.Instance != null)
		{
			TouchManager.Instance.UnRegisterIntestRect( screenRect, gameObject );
		}
	}
	
	protected override void _OnTouchBegin(TouchInfo touchInfo)
	{
		base._OnTouchBegin(touchInfo);
		LeftVirtualTouch.Press (true, currentTouchPos);
	}
	protected override void _OnTouchEnd(TouchInfo touchInfo)
	{
		warrior.Speed = Vector3.zero;
		if (RockerPanel.Instance != null)
			RockerPanel.Instance.Drop();
		LeftVirtualTouch.Press (false, currentTouchPos);
	}
	
	protected override void _OnTouchMove(TouchInfo touchInfo)
	{
		// The offset is measured from where the touch began, not from the last frame, so a finger
		// held still keeps the warrior moving.
		var deltaMove = currentTouchPos - firstTouchPos;
		// The fight's end destroys the HUD (and its stick) before the lobby's scene replaces this one.
		if (RockerPanel.Instance != null)
			RockerPanel.Instance.Drag(deltaMove.x, deltaMove.y);
		SetVelocity(deltaMove);
	}

	public void Move(Vector2 dir)
	{
		var dist = dir.magnitude;
		if (!enabled)
		{
			dir = Vector2.zero;
		}
		else
		{
			if (dist > 1)
			{
				dir.Normalize();
			}
			// Gamepad input is scaled to 64 to match the analog range in SetVelocity. A 0.5 tilt
			// gives 32 and range 0.5, while a 0.2 tilt gives 12.8, which falls below the 16 dead
			// zone and stops the warrior.
			dir *= 64f;
		}
		
		SetVelocity(dir, true);
	}
	
	void SetVelocity( Vector2 deltaMove, bool analog = false)
	{
		if (!Status.HasMove || Status.mode == OfflineEvents.RangeMode || Status.BombOperating)
		{
			warrior.Speed = Vector3.zero;
			return;
		}
		if (HideSeek.Locked)
		{
			warrior.Speed = Vector3.zero;
			return;
		}
		float dist = deltaMove.magnitude;
		
		if ( !warrior.alive || deltaMove.magnitude < 16f)
		{
			warrior.Speed = Vector3.zero;
			return;
		}

		deltaMove = deltaMove.normalized;
		float range = 1f;
		// Only analog input scales speed by its length; 48 of 64 gives 0.75 of the chosen speed.
		// Touches use full speed, but walk instead of run when the drag is 48 or less.
		if (analog)
		{
			range = Mathf.Clamp(dist / 64f, 0f, 1f);
		}
		if (warrior.crouching)
		{
			deltaMove *= warrior.VelocityCrouchWalk * range;
		}
		else if (warrior.weapon != null && warrior.weapon.Prepared)
		{
			deltaMove *= warrior.VelocityWalk * range;
		}
		else if (!analog && dist <= 48f)
		{
			deltaMove *= warrior.VelocityWalk * range;
		}
		else
		{
			deltaMove *= warrior.VelocityRun * range;
		}

		forward = directionProvider.forward;
		forward.y = 0;
		right = directionProvider.right;
		right.y = 0;
		// Rebuilding forward and right from the camera's right and the last ground normal keeps
		// both tangent to the slope.
		forward = Vector3.Cross(right, warrior.lastGroundNormal);
		forward.Normalize();
		right = Vector3.Cross(warrior.lastGroundNormal, forward);
		right.Normalize();
		
		
		Vector3 vel = forward * deltaMove.y + right * deltaMove.x;
		// Only the upward part of the velocity is dropped; downhill motion keeps its vertical
		// component.
		if (vel.y > 0)
			vel.y = 0;
		warrior.Speed = vel;
		
		
	}
	
}
