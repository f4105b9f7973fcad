using UnityEngine;

/// <summary>
/// Base of everything in a battle that can be hit: a role id, a side, whether it is still alive,
/// its health and how it moves (run, walk and crouch speeds, jump height and gravity).
/// </summary>
public abstract class Antiknock : MonoBehaviour
{
	public int roleid { get; private set; }
	public Transform trans { get; private set; }
	public float hp;

	public float VelocityRun = 5f;
	public float VelocityWalk = 3f;
	public float VelocityCrouchWalk = 1.5f;
	public float JumpHeight = 1.2f;
	public float Gravity = 10f;

	public abstract bool alive { get; }
	public virtual int side { get { return 0; } }

	public virtual void Awake()
	{
		trans = transform;
	}

	public virtual void Init(int rid)
	{
		roleid = rid;
	}
}
