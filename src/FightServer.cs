using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using client;
using client.data;
using com.syvanex.data;
using com.syvanex.fight;
using com.syvanex.gclient;

/// <summary>
/// The battle server of the offline modes, in the client. A round: prepare (the hero picks his
/// equipment and enters, the robots are born), fight until the rule's time runs out or, without
/// relive, a side is wiped out, then the round's end; the game ends after the rule's rounds, or
/// after its one round where the dead are reborn. Shots are judged here: damage from the weapon
/// data, the part hit and the distance, then kills, scores and rebirths.
/// </summary>
public abstract class FightServer : VirtualServer
{
	public const int PrepareTime = 10;
	public const int ReliveTime = 5;
	public const int DefaultRoundTime = 300;
	public const int KillScore = 10;
	public const int HeadShotScore = 5;
	public const int KillNormal = 1;
	public const int KillHeadShot = 2;

	public static FightServer Instance { get; private set; }

	protected int round;
	protected bool rounding;
	protected float roundEnd;
	protected bool finished;
	protected int allianceWins, rebelWins;
	protected int allianceKills, rebelKills;
	private bool heroEntered;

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

	protected virtual int RoundTime
	{
		get
		{
			GameRule rule = DataPool.CurrentGameRule;
			return rule != null && rule.roundTime > 0 ? rule.roundTime : DefaultRoundTime;
		}
	}

	protected virtual int Rounds
	{
		get
		{
			GameRule rule = DataPool.CurrentGameRule;
			return rule != null && rule.round > 0 ? rule.round : 1;
		}
	}

	protected override IEnumerator Run(float delay)
	{
		if (delay > 0f) yield return new WaitForSeconds(delay);
		Instance = this;
		Join();
		while (!finished)
		{
			yield return StartCoroutine(PlayRound());
		}
	}

	/// <summary>
	/// Puts the battle's fighters into the records.
	/// </summary>
	protected abstract void Join();

	protected virtual IEnumerator PlayRound()
	{
		round++;
		heroEntered = false;
		foreach (PlayerRecord record in records.Values)
		{
			record.joined = false;
			record.hp = 0f;
			record.reliveTime = float.MaxValue;
		}

		ClientManager.Prepare(PrepareTime, OfflineData.UserSide);
		ClientManager.RoundPrepare(PrepareTime);
		foreach (PlayerRecord record in new List<PlayerRecord>(records.Values))
		{
			if (record.isRobot) Born(record);
		}

		float start = Time.time + PrepareTime;
		while (Time.time < start) yield return 0;
		// Whoever has not chosen his equipment by now enters with what he has.
		if (!heroEntered) Enter(DataPool.HeroID);

		rounding = true;
		roundEnd = Time.time + RoundTime;
		ClientManager.RoundStart(RoundTime);

		int winside;
		while ((winside = Judge()) == 0)
		{
			Relive();
			yield return 0;
		}
		rounding = false;

		if (winside == Sides.ALLIANCE) allianceWins++;
		else if (winside == Sides.REBEL) rebelWins++;
		ClientManager.RoundWin(allianceWins, rebelWins);

		finished = DataPool.HasRelive || round >= Rounds || allianceWins * 2 > Rounds || rebelWins * 2 > Rounds;
		if (finished)
		{
			if (!DataPool.HasRelive)
			{
				winside = allianceWins > rebelWins ? Sides.ALLIANCE : (rebelWins > allianceWins ? Sides.REBEL : 4);
			}
			ClientManager.RoundEnd(winside, true);
			Finish(winside);
		}
		else
		{
			ClientManager.RoundEnd(winside, false);
			yield return new WaitForSeconds(3f);
		}
	}

	/// <summary>
	/// 0 while the round goes on, else its winning side (4 a draw). Time up: more kills win with
	/// relive, more fighters alive without. Without relive a side wiped out loses at once.
	/// </summary>
	protected virtual int Judge()
	{
		bool relive = DataPool.HasRelive;
		if (!relive)
		{
			int alliance = Alive(allianceRecords), rebel = Alive(rebelRecords);
			if (alliance == 0 && rebel == 0) return 4;
			if (alliance == 0 && allianceRecords.Count > 0) return Sides.REBEL;
			if (rebel == 0 && rebelRecords.Count > 0) return Sides.ALLIANCE;
		}
		if (Time.time < roundEnd) return 0;
		int a = relive ? allianceKills : Alive(allianceRecords);
		int b = relive ? rebelKills : Alive(rebelRecords);
		return a > b ? Sides.ALLIANCE : (b > a ? Sides.REBEL : 4);
	}

	private static int Alive(List<PlayerRecord> side)
	{
		int count = 0;
		foreach (PlayerRecord record in side)
		{
			if (record.alive) count++;
		}
		return count;
	}

	private void Relive()
	{
		if (!DataPool.HasRelive) return;
		foreach (PlayerRecord record in new List<PlayerRecord>(records.Values))
		{
			if (!record.alive && record.reliveTime <= Time.time)
			{
				Born(record);
			}
		}
	}

	protected virtual void Born(PlayerRecord record)
	{
		record.hp = OfflineAssist.HP;
		record.joined = true;
		record.combokill = 0;
		record.reliveTime = float.MaxValue;
		if (record.isRobot)
		{
			ClientManager.BornRobot(record.robot, BornPoint(record));
		}
		else
		{
			ClientManager.BornHero(BornPoint(record));
		}
	}

	/// <summary>
	/// The index of the fighter's spawn point, -1 a free one of his side at random.
	/// </summary>
	protected virtual int BornPoint(PlayerRecord record)
	{
		return -1;
	}

	/// <summary>
	/// The end of the game: the result goes to RobotLevelData and the battle closes.
	/// </summary>
	protected virtual void Finish(int winside)
	{
		PlayerRecord hero = GetRecord(DataPool.HeroID);
		var results = new List<PlayerResult>();
		foreach (PlayerRecord record in records.Values)
		{
			results.Add(new PlayerResult
			{
				roleid = record.roleid,
				name = record.name,
				side = record.side,
				kills = record.killnum,
				deads = record.deathtimes,
				score = record.score,
				rank = record.isRobot ? record.robot.robotDesc.rank : 0,
			});
		}
		RobotLevelData.Finish(hero != null && hero.side == winside, hero != null ? hero.score : 0, results);
		EventManager.Dispatch(BattleEvent.Battle_Close, null);
	}

	#region requests

	/// <summary>
	/// The hero enters the battle with the equipment he chose (once per life).
	/// </summary>
	public void Enter(int roleid)
	{
		PlayerRecord record = GetRecord(roleid);
		if (record == null || record.alive || finished) return;
		if (record.joined && !rounding) return;
		heroEntered = true;
		Born(record);
	}

	public override void Quit(int roleid)
	{
		if (DataPool.IsHero(roleid))
		{
			finished = true;
			StopAllCoroutines();
		}
		base.Quit(roleid);
	}

	public override void Shoot(int roleid, Vector3 from, Vector3 dir, List<TargetHit> targets)
	{
		PlayerRecord shooter = GetRecord(roleid);
		if (shooter == null || !shooter.alive) return;
		List<PlayerRecord> dead = new List<PlayerRecord>();
		ShootDamage shoot = Judge(shooter, from, dir, targets, dead);
		ClientManager.Shoot(roleid, shoot);
		Kill(shooter, dead, shoot.targets);
	}

	public override void MultiShoot(int roleid, List<ShootHit> hits)
	{
		PlayerRecord shooter = GetRecord(roleid);
		if (shooter == null || !shooter.alive) return;
		List<PlayerRecord> dead = new List<PlayerRecord>();
		List<ShootDamage> shoots = new List<ShootDamage>();
		List<TargetDamage> all = new List<TargetDamage>();
		foreach (ShootHit hit in hits)
		{
			ShootDamage shoot = Judge(shooter, hit.position.toVector3(), hit.dir.toVector3(), hit.targets, dead);
			shoots.Add(shoot);
			all.AddRange(shoot.targets);
		}
		ClientManager.MultiShoot(roleid, shoots);
		Kill(shooter, dead, all);
	}

	/// <summary>
	/// Damage of each enemy hit: the weapon's damage within its effective range, falling to its
	/// minimum at its maximum range, times the part's rate (head 4, chest 1, belly 1.25, legs 0.75).
	/// </summary>
	private ShootDamage Judge(PlayerRecord shooter, Vector3 from, Vector3 dir, List<TargetHit> targets, List<PlayerRecord> dead)
	{
		PlayerData data = DataPool.GetPlayerData(shooter.roleid);
		int gunid = data != null ? data.weaponid : -1;
		int ammoid = data != null ? data.AmmoID : -1;
		List<TargetDamage> damages = new List<TargetDamage>();
		if (targets != null && rounding)
		{
			foreach (TargetHit hit in targets)
			{
				PlayerRecord target = GetRecord(hit.targetid);
				if (target == null || !target.alive || Util.IsSimilar(shooter.side, target.side)) continue;
				float damage = Damage(gunid, ammoid, hit.sd, hit.hitpart);
				if (damage <= 0f) continue;
				target.hp -= damage;
				damages.Add(new TargetDamage(target.roleid, damage, 0, 0f, hit.hitpart, hit.sd, hit.hitpos, hit.targetpos));
				if (!target.alive && !dead.Contains(target)) dead.Add(target);
			}
		}
		return new ShootDamage(BeanConverter.toBean(from), BeanConverter.toDirBean(dir), damages);
	}

	public static float Damage(int gunid, int ammoid, float distance, int hitpart)
	{
		float basic = AimAssistor.getBasicDamage(gunid, ammoid);
		float min = AimAssistor.getMinDamage(gunid, ammoid);
		float effective = AimAssistor.getEffectiveRange(gunid, ammoid);
		float max = AimAssistor.getMaxRange(gunid, ammoid);
		float damage = basic;
		if (distance > effective)
		{
			damage = max > effective ? Mathf.Lerp(basic, min, (distance - effective) / (max - effective)) : min;
		}
		switch (hitpart)
		{
			case 1: return damage * 4f;
			case 3: return damage * 1.25f;
			case 4: return damage * 0.75f;
			default: return damage;
		}
	}

	private void Kill(PlayerRecord killer, List<PlayerRecord> dead, List<TargetDamage> damages)
	{
		PlayerData data = DataPool.GetPlayerData(killer.roleid);
		int weaponid = data != null ? data.weaponid : -1;
		foreach (PlayerRecord target in dead)
		{
			bool headshot = false;
			foreach (TargetDamage damage in damages)
			{
				if (damage.targetid == target.roleid && damage.hitpart == 1) headshot = true;
			}
			Kill(target, killer, weaponid, headshot ? KillHeadShot : KillNormal);
		}
	}

	protected void Kill(PlayerRecord dead, PlayerRecord killer, int weaponid, int killtype)
	{
		dead.hp = 0f;
		dead.deathtimes++;
		dead.combokill = 0;
		int gain = 0;
		if (killer != null && killer != dead)
		{
			killer.killnum++;
			killer.combokill++;
			gain = KillScore + (killtype == KillHeadShot ? HeadShotScore : 0);
			killer.score += gain;
			if (killer.side == Sides.ALLIANCE) allianceKills++;
			else if (killer.side == Sides.REBEL) rebelKills++;
		}
		int killerid = killer != null ? killer.roleid : dead.roleid;
		ClientManager.Kill(dead.roleid, killerid, weaponid, killtype, killer != null ? killer.combokill : 0);
		ClientManager.Score(dead.roleid, dead.killnum, dead.deathtimes, dead.score);
		if (killer != null && killer != dead)
		{
			ClientManager.Score(killer.roleid, killer.killnum, killer.deathtimes, killer.score);
			if (DataPool.IsHero(killer.roleid))
			{
				ClientManager.MyKill(killtype, killer.combokill, gain, killer.combokill, dead.roleid);
			}
		}
		ClientManager.RoundKill(allianceKills, rebelKills);

		if (DataPool.HasRelive)
		{
			dead.reliveTime = Time.time + ReliveTime;
			if (DataPool.IsHero(dead.roleid))
			{
				ClientManager.WaitRelive(ReliveTime);
			}
		}
	}

	/// <summary>
	/// A blast hurts every enemy within the grenade's impact range, less with distance.
	/// </summary>
	public override void ExplodeGrenade(int roleid, Vector3 from, int grenadeid, int serial)
	{
		PlayerRecord thrower = GetRecord(roleid);
		Grenade grenade = GameData.instance.GetGrenade(grenadeid);
		List<TargetDamage> damages = new List<TargetDamage>();
		List<PlayerRecord> dead = new List<PlayerRecord>();
		if (thrower != null && grenade != null && rounding)
		{
			foreach (Warrior w in ClientManager.AllPlayers)
			{
				PlayerRecord target = w != null ? GetRecord(w.roleid) : null;
				if (target == null || !target.alive || (target != thrower && Util.IsSimilar(thrower.side, target.side))) continue;
				float distance = Vector3.Distance(from, w.BodyPosition);
				if (distance >= grenade.impactRange) continue;
				float damage = grenade.damage * (1f - distance / grenade.impactRange);
				target.hp -= damage;
				damages.Add(new TargetDamage(target.roleid, damage, 0, 0f, 2, distance,
					BeanConverter.toBean(w.BodyPosition - w.trans.position), BeanConverter.toBean(w.trans.position)));
				if (!target.alive) dead.Add(target);
			}
		}
		ClientManager.GrenadeExplode(roleid, grenadeid, serial, from, damages);
		if (thrower != null)
		{
			foreach (PlayerRecord target in dead)
			{
				Kill(target, thrower, grenadeid, KillNormal);
			}
		}
	}

	/// <summary>
	/// A fall out of the map (negative speed) kills.
	/// </summary>
	public override void Fall(int roleid, float velocityY)
	{
		PlayerRecord record = GetRecord(roleid);
		if (record != null && record.alive && velocityY < 0f)
		{
			Kill(record, null, -1, KillNormal);
		}
	}

	/// <summary>
	/// A robot joins during the battle and is born at once.
	/// </summary>
	public void BornAnyTime(RobotData robot)
	{
		if (robot == null) return;
		PlayerRecord record = AddRecord(robot.roleid, robot.name, robot.side, robot);
		if (rounding) Born(record);
	}

	/// <summary>
	/// Takes the last robot of the side out of the battle.
	/// </summary>
	public PlayerRecord RemoveAnyTime(int side)
	{
		List<PlayerRecord> list = SideRecords(side);
		for (int i = list.Count - 1; i >= 0; i--)
		{
			PlayerRecord record = list[i];
			if (record.isRobot)
			{
				OfflineData.RemoveRobot(record.roleid);
				RemoveRecord(record.roleid);
				ClientManager.RoleQuit(record.roleid);
				return record;
			}
		}
		return null;
	}

	#endregion
}
