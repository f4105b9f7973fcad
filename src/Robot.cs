using UnityEngine;
using client;
using com.syvanex.data;

/// <summary>
/// A robot's mind in an offline battle. It looks for the nearest enemy it can see (or the one
/// that shot at it), turns to it, and fires its weapon in bursts; its level sets how far it sees,
/// how quickly it reacts and how well it aims. Without an enemy in sight it walks toward one.
/// A flash-bang leaves it stunned for a while.
/// </summary>
[RequireComponent(typeof(Warrior))]
public class Robot : MonoBehaviour
{
	const int BlockMask = (1 << 0) | (1 << 20);
	const float SearchGap = 0.5f;

	public int level { get; private set; }
	public int weaponid { get; private set; }

	private Warrior warrior;
	private Warrior target;
	private float viewRange = 30f;
	private float reaction = 0.8f;
	private float aimError = 6f;
	private float turnSpeed = 180f;
	private float fireGap = 0.15f;

	private float faintEnd;
	private float nextSearch;
	private float seenTime = float.MaxValue;
	private float nextFire;
	private Vector3 aimPoint;

	public Vector3 ViewPosition { get { return warrior.ViewPosition; } }

	public void Awake()
	{
		warrior = GetComponent<Warrior>();
	}

	/// <summary>
	/// Higher levels see farther, react sooner and aim closer.
	/// </summary>
	public void Synch(int level)
	{
		this.level = Mathf.Max(1, level);
		viewRange = 25f + 5f * this.level;
		reaction = Mathf.Max(0.2f, 1f - 0.15f * this.level);
		aimError = Mathf.Max(1f, 8f - 1.5f * this.level);
		turnSpeed = 120f + 30f * this.level;
	}

	public void EquipWeapon(int id)
	{
		weaponid = id;
		Gun gun = GameData.instance.GetGun(id);
		fireGap = gun != null && gun.shootSpeed > 0f ? gun.shootSpeed : 0.15f;
	}

	/// <summary>
	/// Someone shot: a robot without a target (or the one hit) turns on the shooter.
	/// </summary>
	public void SetTarget(Warrior shooter, bool hit)
	{
		if (shooter == null || !shooter.alive) return;
		if (target == null || !target.alive || hit)
		{
			Lock(shooter);
		}
	}

	public void Faint(float time)
	{
		faintEnd = Mathf.Max(faintEnd, Time.time + time);
	}

	/// <summary>
	/// The way a shot leaves: toward the aim point, spread by the weapon's distribution and the
	/// robot's own error.
	/// </summary>
	public Vector3 GetShootDirection(float distribution)
	{
		Vector3 dir = aimPoint - ViewPosition;
		if (dir == Vector3.zero) dir = warrior.trans.forward;
		return ShootDistribution(dir.normalized, distribution + aimError);
	}

	/// <summary>
	/// Turns dir by a random angle of at most spread degrees.
	/// </summary>
	public Vector3 ShootDistribution(Vector3 dir, float spread)
	{
		Vector2 offset = Random.insideUnitCircle * spread;
		Quaternion q = Quaternion.AngleAxis(offset.x, Vector3.up) * Quaternion.AngleAxis(offset.y, Vector3.Cross(dir, Vector3.up).normalized);
		return (q * dir).normalized;
	}

	private void Lock(Warrior enemy)
	{
		if (target != enemy)
		{
			target = enemy;
			seenTime = Time.time;
		}
	}

	public void Update()
	{
		if (!warrior.alive || !Status.Rounding || Time.time < faintEnd)
		{
			Stop();
			return;
		}

		if (Time.time >= nextSearch)
		{
			nextSearch = Time.time + SearchGap;
			Search();
		}

		if (target == null)
		{
			Walk();
			return;
		}

		aimPoint = target.BodyPosition;
		Stop();
		Turn(aimPoint - warrior.trans.position);
		Fire();
	}

	private void Search()
	{
		if (target != null && (!target.alive || !Sees(target)))
		{
			target = null;
			seenTime = float.MaxValue;
		}
		if (target != null) return;

		Warrior nearest = null;
		float best = viewRange;
		foreach (Warrior w in ClientManager.AllPlayers)
		{
			if (w == null || w == warrior || !w.alive || w.Invisible || Util.IsSimilar(warrior.side, w.side)) continue;
			float distance = Vector3.Distance(ViewPosition, w.BodyPosition);
			if (distance < best && Sees(w))
			{
				best = distance;
				nearest = w;
			}
		}
		if (nearest != null) Lock(nearest);
	}

	private bool Sees(Warrior w)
	{
		Vector3 offset = w.BodyPosition - ViewPosition;
		return offset.magnitude <= viewRange && !Physics.Raycast(ViewPosition, offset, offset.magnitude, BlockMask);
	}

	private void Turn(Vector3 dir)
	{
		dir.y = 0f;
		if (dir == Vector3.zero) return;
		Quaternion to = Quaternion.LookRotation(dir);
		warrior.trans.rotation = Quaternion.RotateTowards(warrior.trans.rotation, to, turnSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Fires once the reaction time has passed and the body faces the target; reloads an empty
	/// clip.
	/// </summary>
	private void Fire()
	{
		AWeapon weapon = warrior.weapon;
		if (weapon == null || Time.time < seenTime + reaction || Time.time < nextFire) return;
		Vector3 flat = aimPoint - warrior.trans.position;
		flat.y = 0f;
		if (Vector3.Angle(warrior.trans.forward, flat) > 15f) return;

		if (weapon.IsClipEmpty)
		{
			if (weapon.IsIdle() && !weapon.IsReserveEmpty) warrior.FillBullet();
			return;
		}
		if (weapon.IsIdle())
		{
			nextFire = Time.time + fireGap;
			weapon.Attack(this);
		}
	}

	/// <summary>
	/// With nobody in sight the robot heads for the nearest living enemy.
	/// </summary>
	private void Walk()
	{
		NavMeshAgent agent = warrior.navMeshAgent;
		if (agent == null || !agent.enabled) return;
		Warrior goal = null;
		float best = float.MaxValue;
		foreach (Warrior w in ClientManager.AllPlayers)
		{
			if (w == null || !w.alive || Util.IsSimilar(warrior.side, w.side)) continue;
			float distance = (w.trans.position - warrior.trans.position).sqrMagnitude;
			if (distance < best) { best = distance; goal = w; }
		}
		if (goal != null)
		{
			agent.SetDestination(goal.trans.position);
			warrior.Speed = agent.velocity;
		}
	}

	private void Stop()
	{
		NavMeshAgent agent = warrior.navMeshAgent;
		if (agent != null && agent.enabled && agent.hasPath)
		{
			agent.ResetPath();
		}
		if (warrior.alive) warrior.Speed = Vector3.zero;
	}
}
