using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using client;
using client.data;
using com.syvanex.gclient;

/// <summary>
/// The firing range's server: the hero alone, a short prepare, then a timed run; targets (range
/// actants) stand up one by one at the level's free target points, take the hero's shots and give
/// their score when destroyed; FireRange counts the run. The run ends when time, ammo or health
/// runs out.
/// </summary>
public class RangeServer : VirtualServer
{
	public const int PrepareTime = 3;
	public const int RunTime = 90;
	public const float TargetGap = 1f;
	public const int TargetIDBase = 800000000;

	public static RangeServer Instance { get; private set; }

	private readonly Dictionary<int, AActant> actants = new Dictionary<int, AActant>();
	private readonly List<Transform> points = new List<Transform>();
	private int nextRoleid = TargetIDBase;
	private bool running;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (Instance == this) Instance = null;
	}

	public void Connect()
	{
		Connect(0f);
	}

	protected override IEnumerator Run(float delay)
	{
		if (delay > 0f) yield return new WaitForSeconds(delay);
		ClearRecords();
		FireRange.Reset();
		PlayerRecord hero = AddRecord(DataPool.HeroID, UserManager.UserName, Sides.ALLIANCE, null);
		hero.hp = OfflineAssist.HP;
		hero.joined = true;
		ClientManager.BornRangeHero();
		ClientManager.RangePrepare(PrepareTime);
		yield return new WaitForSeconds(PrepareTime);

		running = true;
		ClientManager.RangeStart(RunTime);
		float end = Time.time + RunTime;
		float next = Time.time;
		RangeStyle style = RangeStyle.NoTime;
		while (Time.time < end)
		{
			PlayerData data = DataPool.HeroData;
			if (data == null || !data.Alive) { style = RangeStyle.NoHP; break; }
			if (OutOfAmmo(data)) { style = RangeStyle.NoAmmo; break; }
			if (Time.time >= next)
			{
				next = Time.time + TargetGap;
				StandTarget();
			}
			yield return 0;
		}
		running = false;
		ClientManager.RangeEnd(style);
		EventManager.Dispatch(BattleEvent.Battle_Close, null);
	}

	private static bool OutOfAmmo(PlayerData data)
	{
		foreach (int pos in data.equips.Keys)
		{
			if (data.GetAmmoNum(pos) > 0) return false;
		}
		return true;
	}

	/// <summary>
	/// A target stands up at a random free target point of the level (its near, middle and far
	/// panels'), if any.
	/// </summary>
	private void StandTarget()
	{
		if (points.Count == 0 && Level.Instance.NearPoints != null)
		{
			points.AddRange(Level.Instance.NearPoints);
			points.AddRange(Level.Instance.MiddlePoints);
			points.AddRange(Level.Instance.FarPoints);
		}
		List<int> free = new List<int>();
		for (int i = 0; i < points.Count; i++) free.Add(i);
		foreach (AActant standing in actants.Values) free.Remove(standing.posid);
		if (free.Count == 0) return;

		int posid = free[Random.Range(0, free.Count)];
		GameObject go = (GameObject)Instantiate(ACache.GetPrototype("Target"), points[posid].position, points[posid].rotation);
		AActant actant = go.GetComponent<AActant>();
		actant.Init(++nextRoleid);
		actant.posid = posid;
		Add(actant);
		actant.Startup();
	}

	/// <summary>A target put into the range takes shots from now on.</summary>
	public void Add(AActant actant)
	{
		actants[actant.roleid] = actant;
	}

	public void Remove(int roleid)
	{
		actants.Remove(roleid);
	}

	/// <summary>
	/// The shot's damage to each target it hit; a target it breaks adds its score. FireRange
	/// counts the shot, a hit and a break.
	/// </summary>
	public override void Shoot(int roleid, Vector3 from, Vector3 dir, List<TargetHit> targets)
	{
		if (!running || targets == null) return;
		PlayerData data = DataPool.GetPlayerData(roleid);
		if (data == null) return;
		FireRange.shoots++;
		bool struck = false;
		foreach (TargetHit hit in targets)
		{
			AActant actant;
			if (!actants.TryGetValue(hit.targetid, out actant) || actant == null || !actant.alive) continue;
			struck = true;
			actant.hp -= FightServer.Damage(data.weaponid, data.AmmoID, hit.sd, hit.hitpart);
			if (!actant.alive)
			{
				FireRange.breaks++;
				FireRange.score += actant.score;
				ClientManager.Score(roleid, 0, 0, FireRange.score);
			}
		}
		if (struck) FireRange.hits++;
	}

	public override void MultiShoot(int roleid, List<ShootHit> hits)
	{
		foreach (ShootHit hit in hits)
		{
			Shoot(roleid, hit.position.toVector3(), hit.dir.toVector3(), hit.targets);
		}
	}
}
