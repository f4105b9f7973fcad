// Stand-in for the room server's PvE stage (mode 12): the heroes (all on one side) against waves of
// monsters, their relives and the stage's result with its reward (taken in the lobby: GameService.Shop.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using client.data;
using com.syvanex.fight;
using com.syvanex.gclient;
using gnet;
using UnityEngine;

namespace GameServer
{
	// seeded from GameServer.json ("pve")
	public class PveSettings
	{
		// the monster's role (its model) and its row of ChallengeMonster, how many come in a wave,
		// their health, the damage of one attack and the score of a kill
		public int actor;
		public int monster;
		public int monsters;
		public double monsterHp;
		public double monsterDamage;
		public int monsterScore;
		// the relives a hero has for free in a stage, the seconds between two waves, and between
		// two of the monsters' chases (each one told again whom it hunts and where he is)
		public int freeRelives;
		public int wavePause;
		public int chaseEvery;
		// the stage's reward: exp and money per point of score; the score of a cleared stage's medal
		public int clearScore;
		public double scoreExp;
		public double scoreMoney;
	}

	public partial class State
	{
		public PveSettings pve = new PveSettings();
	}

	public class Monster
	{
		public int id, type, target = -1;
		public float hp, hpmax;
		public Vector3 pos;
		public bool dead, hidden;
	}

	public partial class Fight
	{
		public int wave;
		public long nextWaveAt = long.MaxValue, nextChaseAt;
		public Dictionary<int, Monster> monsters = new Dictionary<int, Monster>();
		// role id -> the free relives left
		public Dictionary<int, int> relives = new Dictionary<int, int>();
	}

	public partial class RoomService
	{
		public const int MODE_PVE = 12;
		// the monsters' role ids: far from the players'
		const int MonsterIds = 1000000;

		/// <summary>The stage starts: every hero on one side, each with the free relives.</summary>
		void StartPve(Fight fight)
		{
			foreach (var f in fight.fighters.Values) {
				f.side = Sides.ALLIANCE;
				fight.relives[f.roleid] = state.pve.freeRelives;
			}
		}

		/// <summary>The round begins: each hero learns his free relives, and the first wave comes.</summary>
		void BeginStage(Fight fight)
		{
			foreach (var f in fight.Present)
				f.session.Send(new ScPVEFreeRelive { times = fight.relives[f.roleid] });
			fight.wave = 0;
			BeginWave(fight);
		}

		/// <summary>
		/// A wave: the monsters are born on the rebels' spawn points, each chasing a hero in turn.
		/// </summary>
		void BeginWave(Fight fight)
		{
			fight.wave++;
			fight.nextWaveAt = long.MaxValue;
			fight.monsters.Clear();
			Broadcast(fight, new ScPVERoundStart { curr = fight.wave, round = fight.rounds, remaintime = Seconds(fight.phaseEnd - Now) });
			var heroes = fight.Present.Where(x => x.Alive).ToList();
			var points = Tables.SpawnPoints(fight.map, Sides.REBEL);
			for (int i = 0; i < state.pve.monsters; i++) {
				var point = points.Count > 0 ? points[i % points.Count] : new KeyValuePair<Vector3, Quaternion>(Vector3.zero, Quaternion.identity);
				var m = new Monster { id = MonsterIds + fight.wave * 100 + i, type = state.pve.monster, hp = (float)state.pve.monsterHp, hpmax = (float)state.pve.monsterHp, pos = point.Key,
					target = heroes.Count > 0 ? heroes[i % heroes.Count].roleid : -1 };
				fight.monsters[m.id] = m;
				Broadcast(fight, new ScMonsterBorn { born = new BornData { roleid = m.id, name = string.Empty, side = Sides.REBEL, actorid = state.pve.actor, monsterid = m.type,
					targetid = m.target, hp = m.hp, hpmax = m.hpmax, pos = m.pos, quat = point.Value } });
				Chase(fight, m);
			}
		}

		void Chase(Fight fight, Monster m)
		{
			Vector3 at = fight.fighters.TryGetValue(m.target, out Fighter hero) ? PositionOf(hero) : m.pos;
			Broadcast(fight, new ScMonsterTarget { monsterid = m.id, targetid = m.target, realtargetid = m.target, pos = new Vec3 { x = at.x, y = at.y, z = at.z } });
		}

		/// <summary>
		/// The stage's judge, each tick of the round: a hidden monster comes back by a living hero,
		/// the monsters chase their heroes anew;
		/// a wave wiped out is cleared, the next comes after a pause, and the last one wins the
		/// stage; at the time's end it is lost.
		/// </summary>
		int JudgeStage(Fight fight, long now)
		{
			var heroes = fight.Present.Where(x => x.Alive).ToList();
			foreach (var m in fight.monsters.Values.Where(x => x.hidden && !x.dead))
				if (heroes.Count > 0) {
					m.hidden = false;
					m.target = heroes[0].roleid;
					Broadcast(fight, new ScMonsterAppear { monsterid = m.id, monstertype = m.type, side = Sides.REBEL, targetid = m.target, hp = m.hp, fullhp = m.hpmax });
				}
			if (fight.nextWaveAt == long.MaxValue && fight.monsters.Count > 0 && fight.monsters.Values.All(x => x.dead)) {
				Broadcast(fight, new ScPVERondClear { round = fight.wave });
				if (fight.wave >= fight.rounds)
					return Sides.ALLIANCE;
				fight.nextWaveAt = now + state.pve.wavePause * 1000L;
			}
			if (now >= fight.nextWaveAt)
				BeginWave(fight);
			if (now >= fight.nextChaseAt) {
				fight.nextChaseAt = now + state.pve.chaseEvery * 1000L;
				foreach (var m in fight.monsters.Values.Where(x => !x.dead && !x.hidden))
					Chase(fight, m);
			}
			return now < fight.phaseEnd ? 0 : Sides.REBEL;
		}

		/// <summary>A hero's shot at a monster: its damage, as to a warrior; false when the target is no monster.</summary>
		bool HitMonster(Fight fight, Fighter shooter, TargetHit t, List<TargetDamage> damages)
		{
			if (!fight.monsters.TryGetValue(t.targetid, out Monster m))
				return false;
			if (m.dead || m.hidden)
				return true;
			float damage = Damage(shooter.Weapon, t.sd, t.hitpart);
			if (damage <= 0f)
				return true;
			m.hp -= damage;
			damages.Add(new TargetDamage(m.id, damage, 0, 0f, t.hitpart, t.sd, t.hitpos, t.targetpos));
			return true;
		}

		/// <summary>The monsters the shots killed: the killer's kill and score, and everyone sees them fall.</summary>
		void KillMonsters(Fight fight, Fighter killer, IEnumerable<TargetDamage> damages, int weaponid)
		{
			foreach (var d in damages.ToList()) {
				if (!fight.monsters.TryGetValue(d.targetid, out Monster m) || m.dead || m.hp > 0f)
					continue;
				m.dead = true;
				killer.kills++;
				killer.combo++;
				int killtype = d.hitpart == 1 ? KILL_HEADSHOT : KILL_NORMAL;
				int gain = state.pve.monsterScore + (killtype == KILL_HEADSHOT ? state.battle.headshotScore : 0);
				killer.score += gain;
				Broadcast(fight, new ScKill { deadid = m.id, killerid = killer.roleid, weaponid = weaponid, killtype = killtype, combokill = killer.combo });
				Broadcast(fight, new ScScore { roleid = killer.roleid, killnum = killer.kills, deathtimes = killer.deaths, score = killer.score });
				killer.session?.Send(new ScMyKill { killtype = killtype, combokill = killer.combo, score = gain, comboscore = 0, deadid = m.id });
			}
		}

		/// <summary>
		/// A monster's attack (its client, which drives it, judged the reach): each hero it names
		/// loses the monster's damage; a hero killed waits for his relive, using a free one while he
		/// has any, and the monsters that chased him hide until a hero lives.
		/// </summary>
		void MonsterAttack(Fight fight, CsMonsterAttack a)
		{
			if (fight == null || fight.phase != Fight.Phase.Round || !fight.monsters.TryGetValue(a.monsterid, out Monster m) || m.dead || m.hidden)
				return;
			m.pos = new Vector3(a.pos.x, a.pos.y, a.pos.z);
			var hit = new ScMonsterAttack { monsterid = m.id, pos = new Vec3 { x = m.pos.x, y = m.pos.y, z = m.pos.z }, targetid = new List<int>(), hpdamage = new List<float>(), acdamage = new List<int>(), attackindex = a.attackindex };
			var dead = new List<Fighter>();
			foreach (int id in a.targetids ?? new List<int>()) {
				if (!fight.fighters.TryGetValue(id, out Fighter hero) || hero.session == null || !hero.Alive)
					continue;
				float damage = (float)state.pve.monsterDamage;
				hero.hp -= damage;
				hit.targetid.Add(id);
				hit.hpdamage.Add(damage);
				hit.acdamage.Add(0);
				if (!hero.Alive)
					dead.Add(hero);
			}
			Broadcast(fight, hit);
			foreach (var hero in dead) {
				hero.hp = 0f;
				hero.deaths++;
				hero.combo = 0;
				Broadcast(fight, new ScKill { deadid = hero.roleid, killerid = m.id, weaponid = -1, killtype = KILL_NORMAL });
				Broadcast(fight, new ScScore { roleid = hero.roleid, killnum = hero.kills, deathtimes = hero.deaths, score = hero.score });
				int times = fight.relives[hero.roleid] = Math.Max(0, fight.relives[hero.roleid] - 1);
				hero.reliveAt = Now + state.battle.reliveTime * 1000L;
				Broadcast(fight, new ScPVEReliveTimes { roleid = hero.roleid, times = times, remaintime = state.battle.reliveTime });
				var others = fight.Present.Where(x => x.Alive).ToList();
				foreach (var chaser in fight.monsters.Values.Where(x => !x.dead && x.target == hero.roleid)) {
					if (others.Count > 0) {
						chaser.target = others[0].roleid;
						Chase(fight, chaser);
					} else {
						chaser.hidden = true;
						Broadcast(fight, new ScMonsterHide { monsterid = chaser.id });
					}
				}
			}
		}

		/// <summary>A monster's position from the client that drives it, to the others.</summary>
		void MonsterMoved(Fight fight, Session from, MonsterPosSync sync)
		{
			if (fight == null || !fight.monsters.TryGetValue(sync.monsterid, out Monster m))
				return;
			m.pos = new Vector3(sync.pos.x, sync.pos.y, sync.pos.z);
			foreach (var f in fight.Present.Where(x => x.session != from))
				f.session.Send(sync);
		}

		/// <summary>
		/// The stage's result to everyone: won or lost, the waves reached and each hero's score;
		/// each one's terms and reward (exp and money from his score) wait for him in the lobby with the
		/// cards a won stage lets him turn (the game server's CsGetPveReward and CsPveLottery).
		/// </summary>
		void FinishPve(Fight fight, int winside)
		{
			bool win = winside == Sides.ALLIANCE;
			var present = fight.Present.ToList();
			var result = new ScPVEFightResult { win = win ? 1 : 0, round = fight.wave, scores = present.ToDictionary(f => f.roleid, f => f.score) };
			foreach (var f in present) {
				// its terms (ChallengeScore rows): the monsters he killed, and the stage cleared (a medal)
				var detail = new ScPVESelfFightDetail { sumscore = f.score, exp = (int)(f.score * state.pve.scoreExp), money = (int)(f.score * state.pve.scoreMoney), kill = f.kills,
					items = new List<int>(), itemsnum = new List<int>(), scores = new Dictionary<int, int> { { 1, f.score } }, medals = new Dictionary<int, int> { { 1, f.kills } } };
				if (win) {
					detail.scores[2] = state.pve.clearScore;
					detail.medals[2] = fight.wave;
				}
				Session game = fight.game(f.roleid);
				if (f.role != null) {
					var r = f.role;
					r.pveReward = new Prize { exp = detail.exp, gold = detail.money, num = 0 };
					r.pveLotteryTimes = win ? state.shop.pveLotteryTimes : 0;
					if (game != null) {
						game.Send(detail);
						game.Send(new ScPveRewardTimes { rewardtimes = r.pveRewardTimes, refreshtimes = r.pveRefreshTimes, lotterytimes = r.pveLotteryTimes });
					}
				}
				f.session.Send(result);
			}
			Close(fight);
		}
	}
}
