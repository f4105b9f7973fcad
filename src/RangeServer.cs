using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using client;
using client.data;
using com.syvanex.gclient;

/// <summary>
/// The firing range's server: the hero alone, a short prepare, then a timed run; targets (range
/// actants) take the hero's shots and give their score when destroyed. The run ends when time,
/// ammo or health runs out.
/// </summary>
public class RangeServer : VirtualServer
{
	public const int PrepareTime = 3;
	public const int RunTime = 90;

	public static RangeServer Instance { get; private set; }

	private readonly Dictionary<int, AActant> actants = new Dictionary<int, AActant>();
	private bool running;
	public int Score { get; private set; }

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
		PlayerRecord hero = AddRecord(DataPool.HeroID, UserManager.UserName, Sides.ALLIANCE, null);
		hero.hp = OfflineAssist.HP;
		hero.joined = true;
		ClientManager.BornRangeHero();
		ClientManager.RangePrepare(PrepareTime);
		yield return new WaitForSeconds(PrepareTime);

		running = true;
		ClientManager.RangeStart(RunTime);
		float end = Time.time + RunTime;
		RangeStyle style = RangeStyle.NoTime;
		while (Time.time < end)
		{
			PlayerData data = DataPool.HeroData;
			if (data == null || !data.Alive) { style = RangeStyle.NoHP; break; }
			if (OutOfAmmo(data)) { style = RangeStyle.NoAmmo; break; }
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

	/// <summary>A target put into the range takes shots from now on.</summary>
	public void Add(AActant actant)
	{
		actants[actant.roleid] = actant;
	}

	public void Remove(int roleid)
	{
		actants.Remove(roleid);
	}

	public override void Shoot(int roleid, Vector3 from, Vector3 dir, List<TargetHit> targets)
	{
		if (!running || targets == null) return;
		PlayerData data = DataPool.GetPlayerData(roleid);
		if (data == null) return;
		foreach (TargetHit hit in targets)
		{
			AActant actant;
			if (!actants.TryGetValue(hit.targetid, out actant) || actant == null || !actant.alive) continue;
			actant.hp -= FightServer.Damage(data.weaponid, data.AmmoID, hit.sd, hit.hitpart);
			if (!actant.alive)
			{
				Score += actant.score;
				ClientManager.Score(roleid, 0, 0, Score);
			}
		}
	}

	public override void MultiShoot(int roleid, List<ShootHit> hits)
	{
		foreach (ShootHit hit in hits)
		{
			Shoot(roleid, hit.position.toVector3(), hit.dir.toVector3(), hit.targets);
		}
	}
}
