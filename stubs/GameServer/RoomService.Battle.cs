// Stand-in for the room server's battle: a room's fight from its start to its result.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using client.data;
using com.syvanex.fight;
using com.syvanex.gclient;
using com.syvanex.user;
using gnet;
using LitJson;
using UnityEngine;
using GameRule = com.syvanex.data.GameRule;
using Grenade = com.syvanex.data.Grenade;
using Gun = com.syvanex.data.Gun;
using Map = com.syvanex.data.Map;

namespace GameServer
{
	// one member of a fight
	public partial class Fighter
	{
		public int roleid;
		public Role role;
		public int side;
		// the room connection while he is in the fight (null before his login and after he left)
		public Session session;
		public float hp;
		public long reliveAt = long.MaxValue;
		public long bornAt;
		public BornData born;
		public int kills, deaths, score, combo;
		// equip position -> item id, and the ammo of each position: in the clip and in reserve
		public Dictionary<int, int> equips = new Dictionary<int, int>();
		public Dictionary<int, int> clips = new Dictionary<int, int>();
		public Dictionary<int, int> reserves = new Dictionary<int, int>();
		public int weaponpos = -1;
		public bool crouched;
		// the hide-and-seek pick, and the last tick of his client
		public int choose, thing;
		public long lastTick;

		public bool Alive { get { return hp > 0f; } }

		public int Weapon { get { return equips.TryGetValue(weaponpos, out int id) ? id : -1; } }
	}

	public partial class Fight
	{
		public enum Phase { Loading, Prepare, Round, Pause }

		public Room room;
		public int mode;
		public Map map;
		public bool relive;
		public int rounds, roundTime;
		public int round;
		public Phase phase;
		public long phaseEnd, keepAliveAt;
		public int allianceWins, rebelWins, allianceKills, rebelKills;
		public int nextSerial;
		// grenade serial -> its thrower and grenade id, until it explodes
		public Dictionary<int, KeyValuePair<int, int>> grenades = new Dictionary<int, KeyValuePair<int, int>>();
		public Dictionary<int, Fighter> fighters = new Dictionary<int, Fighter>();
		// the watchers logged into the fight: role id -> room connection
		public Dictionary<int, Session> watchers = new Dictionary<int, Session>();
		// the game server's side: a member's game connection, and the room's end
		public Func<int, Session> game;
		public Action ended;
		public Timer timer;

		public IEnumerable<Fighter> Present { get { return fighters.Values.Where(f => f.session != null); } }
	}

	/// <summary>
	/// The fights: the members load the map and log into the room; after the prepare time each round
	/// starts and every fighter is born on a spawn point of his side (the map's scene view); shots are
	/// judged from the weapon rows of the game tables (Assets/Data, the rows the client reads), then
	/// kills, scores, rebirths, the round's end (time up, or without rebirth a side wiped out) and the
	/// fight's result with its reward. Each request the client sends in the fight gets the reply its
	/// handlers expect, to everyone in the fight where they all play it.
	/// </summary>
	public partial class RoomService
	{
		public const int KILL_NORMAL = 1, KILL_HEADSHOT = 2;
		public const int DRAW = 4;
		// the positions a fighter holds first, when his born names none (as the client picks them)
		static readonly int[] FirstWeapons = { 11, 12, 50, 41, 42 };

		readonly Dictionary<int, Fight> fights = new Dictionary<int, Fight>();
		// room id -> role id -> the PvE buffs he took
		readonly Dictionary<int, Dictionary<int, List<int>>> pveBuffs = new Dictionary<int, Dictionary<int, List<int>>>();
		readonly System.Random random = new System.Random();

		/// <summary>The room starts (the game server's hook, before it hands its members over): its fight begins with the members loading the map.</summary>
		public void StartFight(Room room, Func<int, Session> game, Action ended)
		{
			if (fights.TryGetValue(room.roomid, out Fight old))
				Close(old);
			var fight = new Fight { room = room, mode = room.info.gamemode, map = Tables.maps.Find(x => x.id == room.info.mapid), game = game, ended = ended };
			GameRule rule = Tables.rules.Find(x => x.mapId == room.info.mapid && x.gameMode == room.info.gamemode);
			// as the client judges it: rebirth in solo, biochemistry and PvE modes, and by a rule of one round
			fight.relive = fight.mode == 3 || fight.mode == 5 || fight.mode == 12 || (rule != null && rule.round <= 1);
			fight.rounds = rule != null && rule.round > 0 ? rule.round : 1;
			fight.roundTime = rule != null && rule.roundTime > 0 ? rule.roundTime : state.battle.roundTime;
			foreach (var member in room.sides)
				fight.fighters[member.Key] = new Fighter { roleid = member.Key, role = state.FindRole(member.Key), side = member.Value };
			StartMode(fight, rule);
			if (fight.mode == MODE_PVE)
				StartPve(fight);
			if (fight.mode == MODE_HIDE)
				StartHide(fight);
			fight.phase = Fight.Phase.Loading;
			fight.phaseEnd = Now + state.battle.loadTime * 1000L;
			fight.keepAliveAt = Now;
			fights[room.roomid] = fight;
			fight.timer = new Timer(_ => {
				lock (state) {
					try {
						Tick(fight);
					} catch (Exception e) {
						Console.WriteLine("RoomServer: " + e);
					}
				}
			}, null, 100, 100);
		}

		// his room's fight; once the room server let him go (a lost connection), the fight he was in
		Fight FightOf(int roleid)
		{
			if (roomOf.TryGetValue(roleid, out int roomid))
				return fights.TryGetValue(roomid, out Fight fight) && fight.fighters.ContainsKey(roleid) ? fight : null;
			return fights.Values.FirstOrDefault(x => x.fighters.ContainsKey(roleid));
		}

		/// <summary>A member logged into the room (the login's hook): he joins his fight where it is.</summary>
		void JoinFight(Session s)
		{
			var fight = FightOf(s.role.id);
			if (fight == null) {
				Watch(s);
				return;
			}
			var f = fight.fighters[s.role.id];
			f.session = s;
			roomOf[f.roleid] = fight.room.roomid;
			long now = Now;
			switch (fight.phase) {
			case Fight.Phase.Loading:
				if (fight.fighters.Values.All(x => x.session != null))
					BeginPrepare(fight);
				break;
			case Fight.Phase.Prepare: {
				int remain = Seconds(fight.phaseEnd - now);
				if (fight.mode == MODE_HIDE)
					JoinHide(fight, f);
				s.Send(new ScPrepare { remaintime = remain, side = f.side });
				s.Send(new ScRoundPrepare { remaintime = remain });
				break;
			}
			case Fight.Phase.Round:
				// late: the round as it is, the others as they are; with rebirth he is born at once
				if (fight.mode == MODE_HIDE)
					JoinHide(fight, f);
				s.Send(new ScPrepare { remaintime = 0, side = f.side });
				s.Send(new ScRoundStart { remaintime = Seconds(fight.phaseEnd - now) });
				foreach (var other in fight.Present.Where(x => x != f)) {
					s.Send(new ScScore { roleid = other.roleid, killnum = other.kills, deathtimes = other.deaths, score = other.score });
					if (other.Alive) {
						other.born.hp = other.hp;
						s.Send(new ScBorn { born = other.born });
					}
				}
				s.Send(new ScRoundKill { policekill = fight.allianceKills, terristkill = fight.rebelKills });
				if (fight.relive && !f.Alive)
					Born(fight, f);
				break;
			}
		}

		/// <summary>
		/// A watcher the game server let in: he gets the fight as it is (the round, the fighters alive and
		/// everyone's score) and from then on what everyone in it gets; he plays no part.
		/// </summary>
		void Watch(Session s)
		{
			if (!roomOf.TryGetValue(s.role.id, out int roomid) || !fights.TryGetValue(roomid, out Fight fight))
				return;
			fight.watchers[s.role.id] = s;
			if (fight.phase != Fight.Phase.Round)
				return;
			s.Send(new ScRoundStart { remaintime = Seconds(fight.phaseEnd - Now) });
			foreach (var other in fight.Present) {
				s.Send(new ScScore { roleid = other.roleid, killnum = other.kills, deathtimes = other.deaths, score = other.score });
				if (other.Alive) {
					other.born.hp = other.hp;
					s.Send(new ScBorn { born = other.born });
				}
			}
			s.Send(new ScRoundKill { policekill = fight.allianceKills, terristkill = fight.rebelKills });
		}

		/// <summary>A member left the room server (the leave's hook): the others see him quit.</summary>
		void QuitFight(int roleid)
		{
			foreach (var watched in fights.Values)
				watched.watchers.Remove(roleid);
			var fight = FightOf(roleid);
			if (fight == null || fight.fighters[roleid].session == null)
				return;
			var f = fight.fighters[roleid];
			f.session = null;
			f.hp = 0f;
			Broadcast(fight, new ScRoleQuit { roleid = roleid });
			if (!fight.Present.Any() && fight.phase != Fight.Phase.Loading)
				Close(fight);
		}

		void Tick(Fight fight)
		{
			if (!fights.ContainsValue(fight))
				return;
			long now = Now;
			if (now >= fight.keepAliveAt) {
				fight.keepAliveAt = now + state.battle.keepAlive * 1000L;
				Broadcast(fight, new com.syvanex.common.KeepAlive());
			}
			switch (fight.phase) {
			case Fight.Phase.Loading:
				if (now >= fight.phaseEnd) {
					if (fight.Present.Any())
						BeginPrepare(fight);
					else
						Close(fight);
				}
				break;
			case Fight.Phase.Prepare:
			case Fight.Phase.Pause:
				if (now >= fight.phaseEnd) {
					if (fight.phase == Fight.Phase.Pause)
						BeginPrepare(fight);
					else
						BeginRound(fight);
				}
				break;
			case Fight.Phase.Round:
				if (fight.relive)
					foreach (var f in fight.Present.Where(x => !x.Alive && x.reliveAt <= now).ToList())
						Born(fight, f);
				int winside = TickMode(fight, now);
				if (winside == 0)
					winside = Judge(fight, now);
				if (winside != 0)
					EndRound(fight, winside);
				break;
			}
		}

		void BeginPrepare(Fight fight)
		{
			fight.round++;
			fight.phase = Fight.Phase.Prepare;
			fight.phaseEnd = Now + state.battle.prepareTime * 1000L;
			foreach (var f in fight.fighters.Values) {
				f.hp = 0f;
				f.reliveAt = long.MaxValue;
			}
			if (fight.mode == MODE_HIDE)
				PrepareHide(fight);
			foreach (var f in fight.Present) {
				f.session.Send(new ScPrepare { remaintime = state.battle.prepareTime, side = f.side });
				f.session.Send(new ScRoundPrepare { remaintime = state.battle.prepareTime });
			}
		}

		void BeginRound(Fight fight)
		{
			fight.phase = Fight.Phase.Round;
			int time = fight.roundTime + LeadIn(fight);
			fight.phaseEnd = Now + time * 1000L;
			Broadcast(fight, new ScRoundStart { remaintime = time });
			foreach (var f in fight.Present.ToList())
				Born(fight, f);
			RoundMode(fight);
			if (fight.mode == MODE_PVE)
				BeginStage(fight);
		}

		/// <summary>
		/// 0 while the round goes on, else its winning side (4 a draw). Without rebirth a side wiped
		/// out loses at once; at the time's end more kills win with rebirth, more alive without.
		/// </summary>
		int Judge(Fight fight, long now)
		{
			int judged = JudgeMode(fight, now);
			if (judged >= 0)
				return judged;
			var present = fight.Present.ToList();
			int alliance = present.Count(f => f.side == Sides.ALLIANCE && f.Alive), rebel = present.Count(f => f.side == Sides.REBEL && f.Alive);
			if (!fight.relive) {
				bool allianceIn = present.Any(f => f.side == Sides.ALLIANCE), rebelIn = present.Any(f => f.side == Sides.REBEL);
				if (alliance == 0 && rebel == 0)
					return DRAW;
				if (alliance == 0 && allianceIn)
					return Sides.REBEL;
				if (rebel == 0 && rebelIn)
					return Sides.ALLIANCE;
			}
			if (now < fight.phaseEnd)
				return 0;
			int a = fight.relive ? fight.allianceKills : alliance, b = fight.relive ? fight.rebelKills : rebel;
			return a > b ? Sides.ALLIANCE : b > a ? Sides.REBEL : DRAW;
		}

		void EndRound(Fight fight, int winside)
		{
			if (winside == Sides.ALLIANCE)
				fight.allianceWins++;
			else if (winside == Sides.REBEL)
				fight.rebelWins++;
			Broadcast(fight, new ScRoundWin { policewinround = fight.allianceWins, terristwinround = fight.rebelWins });
			bool finished = fight.relive || fight.round >= fight.rounds || fight.allianceWins * 2 > fight.rounds || fight.rebelWins * 2 > fight.rounds;
			if (!finished) {
				Broadcast(fight, new ScRoundEnd { winside = winside });
				fight.phase = Fight.Phase.Pause;
				fight.phaseEnd = Now + state.battle.roundPause * 1000L;
				return;
			}
			if (!fight.relive)
				winside = fight.allianceWins > fight.rebelWins ? Sides.ALLIANCE : fight.rebelWins > fight.allianceWins ? Sides.REBEL : DRAW;
			Broadcast(fight, new ScRoundEnd { winside = winside });
			Finish(fight, winside);
		}

		/// <summary>
		/// The fight's result to everyone still in it, and each one's reward: exp (his score and the
		/// win's or the loss's) and money (his kills and the win's or the loss's), given to his role; the
		/// items he wore lose the fight's wear (their repair: the row's repair cost per whole 100 points worn), and the fight is
		/// his last one (for its repair and double reward); a won fight opens the first fight's reward.
		/// </summary>
		void Finish(Fight fight, int winside)
		{
			if (fight.mode == MODE_PVE) {
				FinishPve(fight, winside);
				return;
			}
			if (fight.mode == MODE_HIDE) {
				FinishHide(fight, winside);
				return;
			}
			var present = fight.Present.ToList();
			var best = present.OrderByDescending(f => f.score).FirstOrDefault();
			var result = new ScFightResult { winside = winside, winrole = best != null ? best.roleid : 0,
				resulttable = present.ToDictionary(f => f.roleid, f => new FightResultInfo { side = f.side, killcount = f.kills, diecount = f.deaths, starscore = f.score,
					equipbeststar = f.equips.Values.Select(id => Tables.items.TryGetValue(id, out com.syvanex.data.Item item) ? item.star : 0).DefaultIfEmpty(0).Max() }) };
			var b = state.battle;
			foreach (var f in present) {
				bool win = f.side == winside;
				var detail = new ScSelfFightDetail { score = f.score, exp = f.score + (win ? b.winExp : b.loseExp), money = f.kills * b.killMoney + (win ? b.winMoney : b.loseMoney),
					durableloss = new Dictionary<int, int>(), repaircost = new Dictionary<int, int>() };
				var worn = new List<Item>();
				bool raised = false;
				if (f.role != null) {
					var r = f.role;
					r.exp += detail.exp;
					raised = state.RaiseRank(r);
					r.money += detail.money;
					foreach (var item in r.items.Where(x => f.equips.ContainsValue(x.id))) {
						if (Tables.Durability(item.id) <= 0)
							continue;
						int loss = Math.Min(item.duration, b.wear);
						item.duration -= loss;
						detail.durableloss[item.id] = loss;
						detail.repaircost[item.id] = Tables.RepairPrice(item);
						worn.Add(item);
					}
					detail.reparecost = detail.repaircost.Values.Sum();
					r.lastFight = new LastFight { items = f.equips.Values.Distinct().ToList(), exp = detail.exp, money = detail.money };
					if (win && r.roomTask == 0)
						r.roomTask = 1;
				}
				Session game = fight.game(f.roleid);
				if (game != null && f.role != null) {
					game.Send(detail);
					game.Send(new ScAcountSync { gold = f.role.gold, money = f.role.money, diamond = f.role.diamond });
					if (raised)
						game.Send(new ScUserInfo { roleid = f.role.id, property = state.PropertyOf(f.role) });
					if (worn.Count > 0)
						game.Send(new com.syvanex.item.ScItemChange { code = 0, items = worn.Select(x => new com.syvanex.item.Item { id = x.id, subcount = x.count, duration = x.duration, desttime = x.desttime }).ToList() });
					game.Send(new ScFightRewardInfo { roomtask = f.role.roomTask, robottask = f.role.robotTask, rangetask = f.role.rangeTask });
				}
				f.session.Send(result);
			}
			foreach (var watcher in fight.watchers.Values)
				watcher.Send(result);
			fight.room.winside = winside;
			Close(fight);
		}

		/// <summary>The fight is over: the room can start again.</summary>
		void Close(Fight fight)
		{
			fight.timer.Dispose();
			fights.Remove(fight.room.roomid);
			fight.room.started = false;
			foreach (var id in fight.room.flags.Keys.ToList())
				fight.room.flags[id] = 0;
			fight.ended();
		}

		/// <summary>A (re)birth on a spawn point of his side, with the fight's health and his role's equipment, the guns loaded.</summary>
		void Born(Fight fight, Fighter f)
		{
			f.hp = (float)state.battle.hp;
			f.reliveAt = long.MaxValue;
			f.combo = 0;
			f.crouched = false;
			f.bornAt = Now;
			f.equips.Clear();
			if (f.role != null)
				foreach (var slot in f.role.equip)
					f.equips[slot.pos] = slot.id;
			Arm(f);
			var points = Tables.SpawnPoints(fight.map, f.side);
			var point = points.Count > 0 ? points[random.Next(points.Count)] : new KeyValuePair<Vector3, Quaternion>(Vector3.zero, Quaternion.identity);
			int actor = f.role == null ? 0 : f.side == Sides.REBEL ? f.role.terrist : f.role.police;
			f.born = new BornData { roleid = f.roleid, name = f.role != null ? f.role.name : string.Empty, rank = f.role != null ? f.role.rank : 0, side = f.side, actorid = actor,
				hp = f.hp, hpmax = f.hp, weaponpos = -1, equips = new Dictionary<int, int>(f.equips), pos = point.Key, quat = point.Value };
			if (fight.mode == MODE_HIDE)
				BornHide(fight, f);
			Broadcast(fight, new ScBorn { born = f.born });
		}

		/// <summary>His guns loaded (a clip each, the rest in reserve), and the first weapon in his hand.</summary>
		static void Arm(Fighter f)
		{
			foreach (var pos in f.equips.Keys) {
				Tables.guns.TryGetValue(f.equips[pos], out Gun gun);
				int clip = gun != null ? gun.clip : 1;
				f.clips[pos] = clip;
				f.reserves[pos] = Math.Max(0, (gun != null ? gun.ammo : clip) - clip);
			}
			f.weaponpos = FirstWeapons.Where(f.equips.ContainsKey).DefaultIfEmpty(-1).First();
		}

		/// <summary>Where he is: his last position sync since his birth, else his spawn point.</summary>
		Vector3 PositionOf(Fighter f)
		{
			if (statuses.TryGetValue(f.roleid, out SRoleSync sync) && sync.timestamp >= f.bornAt && sync.state != null && sync.state.pos != null)
				return new Vector3(sync.state.pos.x, sync.state.pos.y, sync.state.pos.z);
			return f.born != null ? f.born.pos : Vector3.zero;
		}

		/// <summary>
		/// The damage of a hit: the gun's basic damage within its effective range, falling to its
		/// minimum at its maximum range, times the part's rate (head 4, chest 1, belly 1.25, legs 0.75).
		/// </summary>
		static float Damage(int gunid, float distance, int hitpart)
		{
			if (!Tables.guns.TryGetValue(gunid, out Gun gun))
				return 0f;
			float damage = gun.basicDamage;
			if (distance > gun.effectiveRange)
				damage = gun.maximumRange > gun.effectiveRange ? Mathf.Lerp(gun.basicDamage, gun.minDamage, (distance - gun.effectiveRange) / (gun.maximumRange - gun.effectiveRange)) : gun.minDamage;
			switch (hitpart) {
			case 1: return damage * 4f;
			case 3: return damage * 1.25f;
			case 4: return damage * 0.75f;
			default: return damage;
			}
		}

		/// <summary>One shot of the shooter's weapon: the damage of each enemy it hit; the dead are added to dead.</summary>
		ShootDamage Judge(Fight fight, Fighter shooter, ShootHit hit, List<Fighter> dead)
		{
			var damages = new List<TargetDamage>();
			foreach (var t in hit.targets ?? new List<TargetHit>()) {
				if (HitMonster(fight, shooter, t, damages))
					continue;
				if (!fight.fighters.TryGetValue(t.targetid, out Fighter target) || target.session == null || !target.Alive || Util.IsSimilar(shooter.side, target.side))
					continue;
				if (Infect(fight, shooter, target))
					continue;
				float damage = Damage(shooter.Weapon, t.sd, t.hitpart);
				if (damage <= 0f)
					continue;
				target.hp -= damage;
				damages.Add(new TargetDamage(target.roleid, damage, 0, 0f, t.hitpart, t.sd, t.hitpos, t.targetpos));
				if (!target.Alive && !dead.Contains(target))
					dead.Add(target);
			}
			return new ShootDamage(hit.position, hit.dir, damages);
		}

		/// <summary>
		/// A death: the killer's kill and score (none for his own death), the side's kills, the
		/// notices to everyone and, with rebirth, the dead's wait.
		/// </summary>
		void Kill(Fight fight, Fighter dead, Fighter killer, int weaponid, int killtype)
		{
			DropBomb(fight, dead);
			dead.hp = 0f;
			dead.deaths++;
			dead.combo = 0;
			int gain = 0;
			bool other = killer != null && killer != dead;
			if (other) {
				killer.kills++;
				killer.combo++;
				gain = state.battle.killScore + (killtype == KILL_HEADSHOT ? state.battle.headshotScore : 0);
				killer.score += gain;
				if (killer.side == Sides.ALLIANCE)
					fight.allianceKills++;
				else if (killer.side == Sides.REBEL)
					fight.rebelKills++;
			}
			Broadcast(fight, new ScKill { deadid = dead.roleid, killerid = other ? killer.roleid : dead.roleid, weaponid = weaponid, killtype = killtype, combokill = other ? killer.combo : 0 });
			Broadcast(fight, new ScScore { roleid = dead.roleid, killnum = dead.kills, deathtimes = dead.deaths, score = dead.score });
			if (other) {
				Broadcast(fight, new ScScore { roleid = killer.roleid, killnum = killer.kills, deathtimes = killer.deaths, score = killer.score });
				killer.session?.Send(new ScMyKill { killtype = killtype, combokill = killer.combo, score = gain, comboscore = 0, deadid = dead.roleid });
			}
			Broadcast(fight, new ScRoundKill { policekill = fight.allianceKills, terristkill = fight.rebelKills });
			if (fight.relive) {
				dead.reliveAt = Now + state.battle.reliveTime * 1000L;
				dead.session?.Send(new ScWaitRelive { waittime = state.battle.reliveTime });
			}
		}

		void Kills(Fight fight, Fighter killer, List<Fighter> dead, IEnumerable<TargetDamage> damages, int weaponid)
		{
			KillMonsters(fight, killer, damages, weaponid);
			foreach (var target in dead)
				Kill(fight, target, killer, weaponid, damages.Any(d => d.targetid == target.roleid && d.hitpart == 1) ? KILL_HEADSHOT : KILL_NORMAL);
		}

		void Broadcast(Fight fight, Protocol p)
		{
			foreach (var f in fight.Present)
				f.session.Send(p);
			foreach (var watcher in fight.watchers.Values)
				watcher.Send(p);
		}

		static int Seconds(long ms)
		{
			return (int)Math.Max(0, (ms + 999) / 1000);
		}

		/// <summary>The battle's requests on the room connection (the dispatch's hook); false when it is none of them.</summary>
		bool HandleBattle(Session s, Protocol p)
		{
			if (s.role == null)
				return false;
			var fight = FightOf(s.role.id);
			var f = fight?.fighters[s.role.id];
			bool playing = f != null && f.session == s && fight.phase == Fight.Phase.Round && f.Alive;
			switch (p) {
			case CsShoot m: {
				if (!playing || m.roleid != f.roleid)
					return true;
				UseAmmo(f);
				var dead = new List<Fighter>();
				var shoot = Judge(fight, f, m.shoot ?? new ShootHit(), dead);
				Broadcast(fight, new ScShoot { shooterid = f.roleid, shoot = shoot });
				Kills(fight, f, dead, shoot.targets, f.Weapon);
				return true;
			}
			case CsMultiShoot m: {
				// one shot of pellets: one round of ammo
				if (!playing || m.roleid != f.roleid)
					return true;
				UseAmmo(f);
				var dead = new List<Fighter>();
				var shoots = (m.shoots ?? new List<ShootHit>()).Select(hit => Judge(fight, f, hit, dead)).ToList();
				Broadcast(fight, new ScMultiShoot { shooterid = f.roleid, shoots = shoots });
				Kills(fight, f, dead, shoots.SelectMany(x => x.targets), f.Weapon);
				return true;
			}
			case WeaponChange m:
				// the weapon in that position, with its rounds (clip and reserve)
				if (playing && m.roleid == f.roleid && f.equips.ContainsKey(m.weaponpos)) {
					f.weaponpos = m.weaponpos;
					Broadcast(fight, new WeaponChange(f.roleid, f.weaponpos, Rounds(f, f.weaponpos)));
				}
				return true;
			case CsFillBullet m:
				// a reload begins: everyone's copy of him starts it
				if (playing && m.roleid == f.roleid && f.reserves.TryGetValue(f.weaponpos, out int reserve) && reserve > 0)
					Broadcast(fight, new ScFillBullet { roleid = f.roleid, weaponpos = f.weaponpos });
				return true;
			case CsFillBulletStop m:
				// the reload's rounds go from the reserve into the clip (0: the reload stopped)
				if (playing && m.roleid == f.roleid && f.clips.ContainsKey(f.weaponpos)) {
					Tables.guns.TryGetValue(f.Weapon, out Gun gun);
					int size = gun != null ? gun.clip : 1, moved = Math.Max(0, Math.Min(m.times, Math.Min(f.reserves[f.weaponpos], size - f.clips[f.weaponpos])));
					f.clips[f.weaponpos] += moved;
					f.reserves[f.weaponpos] -= moved;
					Broadcast(fight, new ScFillBulletStop { roleid = f.roleid, weaponpos = f.weaponpos, times = m.times });
				}
				return true;
			case CsGrenadeThrow m: {
				// a grenade he holds leaves his hand: everyone sees it fly, under its serial
				int pos = f == null ? -1 : f.equips.FirstOrDefault(x => x.Value == m.grenadeid).Key;
				if (!playing || m.roleid != f.roleid || !Tables.grenades.ContainsKey(m.grenadeid) || !f.clips.TryGetValue(pos, out int left) || left <= 0)
					return true;
				f.clips[pos] = left - 1;
				int serial = ++fight.nextSerial;
				fight.grenades[serial] = new KeyValuePair<int, int>(f.roleid, m.grenadeid);
				Broadcast(fight, new ScGrenadeThrow { roleid = f.roleid, grenadeid = m.grenadeid, serial = serial, pos = m.pos, speed = m.speed });
				return true;
			}
			case CsGrenadeExplode m:
				GrenadeExplode(fight, f, m);
				return true;
			case CsFall m:
				Fall(fight, f, playing && m.roleid == f.roleid, m.velocity);
				return true;
			case CsAction m:
				// crouch (2) and stand (3) are kept; everyone's copy of him acts
				if (playing && m.roleid == f.roleid) {
					if (m.action == 2 || m.action == 3)
						f.crouched = m.action == 2;
					Broadcast(fight, new ScAction { roleid = f.roleid, action = m.action });
				}
				return true;
			case CsJump m:
				if (playing && m.roleid == f.roleid)
					Broadcast(fight, new ScJump { roleid = f.roleid, pos = m.pos, speed = m.speed });
				return true;
			case CsBioUseSkill m:
				// his skill goes to everyone (and its cool-down to him)
				if (playing && m.roleid == f.roleid)
					Broadcast(fight, new ScBioUseSkillBrd { roleid = f.roleid, skillid = m.skillid });
				return true;
			case CsHideChoose m:
				// the hide-and-seek pick is kept; everyone learns he chose
				if (f != null && f.session == s)
					HideChoose(fight, f, m);
				return true;
			case CsTaunt _:
				Taunt(fight, f);
				return true;
			case CsTelesport m:
				Telesport(fight, f, playing, m);
				return true;
			case CsTick m:
				if (f != null)
					f.lastTick = Now;
				return true;
			case CsMonsterAttack m:
				MonsterAttack(fight, m);
				return true;
			case MonsterPosSync m:
				MonsterMoved(fight, s, m);
				return true;
			case CsDirectionalRocket _:
			case CsFlashExplore _:
			case CsNuclearExplorePrepare _:
			case CsShockWave _:
				// the item mode's skills: the client has no reply for them
				Console.WriteLine("RoomServer: " + p.GetType().Name + " from " + s.role.id + " recorded");
				return true;
			}
			return false;
		}

		/// <summary>One round of his gun's clip.</summary>
		static void UseAmmo(Fighter f)
		{
			if (Tables.guns.ContainsKey(f.Weapon) && f.clips.TryGetValue(f.weaponpos, out int clip) && clip > 0)
				f.clips[f.weaponpos] = clip - 1;
		}

		static int Rounds(Fighter f, int pos)
		{
			return (f.clips.TryGetValue(pos, out int clip) ? clip : 0) + (f.reserves.TryGetValue(pos, out int reserve) ? reserve : 0);
		}

		/// <summary>
		/// A blast hurts every fighter within the grenade's impact range (the thrower too, not his
		/// side), by the grenade's damage less with the distance to the middle of his body.
		/// </summary>
		void GrenadeExplode(Fight fight, Fighter f, CsGrenadeExplode m)
		{
			if (fight == null || f == null || m.roleid != f.roleid || !fight.grenades.TryGetValue(m.serial, out var thrown) || thrown.Key != f.roleid || thrown.Value != m.grenadeid)
				return;
			fight.grenades.Remove(m.serial);
			Tables.grenades.TryGetValue(m.grenadeid, out Grenade grenade);
			var at = new Vector3(m.pos.x, m.pos.y, m.pos.z);
			var damages = new List<TargetDamage>();
			var dead = new List<Fighter>();
			if (fight.phase == Fight.Phase.Round && grenade != null && grenade.impactRange > 0f) {
				var up = Vector3.up * (float)(state.battle.bodyHeight * 0.5);
				foreach (var target in fight.Present.Where(x => x.Alive && (x == f || !Util.IsSimilar(f.side, x.side)))) {
					Vector3 pos = PositionOf(target);
					float distance = Vector3.Distance(at, pos + up);
					if (distance >= grenade.impactRange)
						continue;
					float damage = grenade.damage * (1f - distance / grenade.impactRange);
					target.hp -= damage;
					damages.Add(new TargetDamage(target.roleid, damage, 0, 0f, 2, distance, up.toBean(), pos.toBean()));
					if (!target.Alive)
						dead.Add(target);
				}
			}
			Broadcast(fight, new ScGrenadeExplode { roleid = f.roleid, grenadeid = m.grenadeid, serial = m.serial, pos = m.pos, targets = damages });
			foreach (var target in dead)
				Kill(fight, target, f, m.grenadeid, KILL_NORMAL);
		}

		/// <summary>
		/// A landing: faster than the safe speed it hurts him, by the speed beyond it; a negative
		/// speed (out of the map) kills him.
		/// </summary>
		void Fall(Fight fight, Fighter f, bool playing, float velocity)
		{
			if (!playing)
				return;
			if (velocity < 0f) {
				Kill(fight, f, null, -1, KILL_NORMAL);
				return;
			}
			float damage = (float)((velocity - state.battle.fallSafeSpeed) * state.battle.fallDamage);
			if (damage <= 0f)
				return;
			f.hp -= damage;
			Vector3 pos = PositionOf(f);
			Broadcast(fight, new ScHandleDamage { damage = new TargetDamage(f.roleid, damage, 0, 0f, 4, 0f, Vector3.zero.toBean(), pos.toBean()) });
			if (!f.Alive)
				Kill(fight, f, null, -1, KILL_NORMAL);
		}

		/// <summary>
		/// A PvE buff taken or dropped in the room (the game server's hook): kept for the member,
		/// and every member of the room sees the change.
		/// </summary>
		public void PveBuff(Room room, int roleid, int propid, bool add, Func<int, Session> game)
		{
			if (room == null)
				return;
			if (!pveBuffs.TryGetValue(room.roomid, out var members))
				pveBuffs[room.roomid] = members = new Dictionary<int, List<int>>();
			if (!members.TryGetValue(roleid, out var buffs))
				members[roleid] = buffs = new List<int>();
			if (add == buffs.Contains(propid))
				return;
			if (add)
				buffs.Add(propid);
			else
				buffs.Remove(propid);
			foreach (var member in room.sides.Keys)
				game(member)?.Send(new ScPveBuff { roleid = roleid, buffid = propid, add = add ? 1 : 0 });
		}

		/// <summary>The rows of the game tables the battle reads (Assets/Data), and the spawn points of the maps' scenes.</summary>
		internal static partial class Tables
		{
			public static readonly Dictionary<int, Gun> guns;
			public static readonly Dictionary<int, Grenade> grenades;
			public static readonly Dictionary<int, com.syvanex.data.Item> items;
			public static readonly List<GameRule> rules;
			public static readonly List<Map> maps;
			public static readonly List<com.syvanex.data.Prop> props;
			// the seekers' weapon groups, their prices
			public static readonly List<com.syvanex.data.SeekWeaponGroup> seekGroups;
			internal static readonly string assets;
			static readonly Dictionary<string, List<KeyValuePair<Vector3, Quaternion>>> spawns = new Dictionary<string, List<KeyValuePair<Vector3, Quaternion>>>();
			static readonly Dictionary<string, List<Vector3>> scenePoints = new Dictionary<string, List<Vector3>>();

			static Tables()
			{
				assets = Environment.GetEnvironmentVariable("PROGRAM_ASSETS");
				for (var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); string.IsNullOrEmpty(assets) && d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Data")))
						assets = Path.Combine(d.FullName, "Assets");
				guns = Read<Gun>("Gun").ToDictionary(x => x.id);
				grenades = Read<Grenade>("Grenade").ToDictionary(x => x.id);
				items = Read<com.syvanex.data.Item>("Item").ToDictionary(x => x.id);
				rules = Read<GameRule>("GameRule");
				maps = Read<Map>("Map");
				props = Read<com.syvanex.data.Prop>("Prop");
				seekGroups = Read<com.syvanex.data.SeekWeaponGroup>("SeekWeaponGroup");
			}

			/// <summary>The durability of a new item of that id (its Item row's; 0 for one that doesn't wear).</summary>
			public static int Durability(int id)
			{
				return items.TryGetValue(id, out var row) ? row.durability : 0;
			}

			/// <summary>
			/// The repair price of a worn item as the client shows it (RepairItemData.NeedGolds): its row's repair
			/// cost for each whole 100 points worn.
			/// </summary>
			public static int RepairPrice(Item item)
			{
				return items.TryGetValue(item.id, out var row) ? row.repairCost * (Math.Max(0, row.durability - item.duration) / 100) : 0;
			}

			/// <summary>A table's rows, with the fields that hold numbers and strings.</summary>
			static List<T> Read<T>(string table) where T : new()
			{
				var rows = new List<T>();
				string file = assets == null ? null : Path.Combine(assets, "Data", table + ".json");
				if (file == null || !File.Exists(file))
					return rows;
				JsonData json = JsonMapper.ToObject(File.ReadAllText(file));
				for (int i = 0; i < json.Count; i++) {
					var row = new T();
					foreach (string key in json[i].Keys) {
						var field = typeof(T).GetField(key);
						JsonData v = json[i][key];
						if (field == null || v == null)
							continue;
						if (field.FieldType == typeof(string) && v.IsString)
							field.SetValue(row, (string)v);
						else if (field.FieldType.IsPrimitive && (v.IsInt || v.IsLong || v.IsDouble))
							field.SetValue(row, Convert.ChangeType(v.IsInt ? (int)v : v.IsLong ? (long)v : (double)v, field.FieldType));
					}
					rows.Add(row);
				}
				return rows;
			}

			/// <summary>
			/// The spawn points of a side (1 police, 2 terrist) in the map's scene view: the children
			/// of SpawnPoints/police or SpawnPoints/terrist, their positions and turns.
			/// </summary>
			public static List<KeyValuePair<Vector3, Quaternion>> SpawnPoints(Map map, int side)
			{
				string key = (map != null ? map.scene : string.Empty) + "/" + side;
				if (spawns.TryGetValue(key, out var points))
					return points;
				spawns[key] = points = new List<KeyValuePair<Vector3, Quaternion>>();
				string file = map == null || assets == null ? null : Path.Combine(assets, "Scenes", map.scene + ".json");
				if (file == null || !File.Exists(file))
					return points;
				JsonData scene = JsonMapper.ToObject(File.ReadAllText(file));
				JsonData spawn = Child(scene, "SpawnPoints"), group = spawn == null ? null : Child(spawn.Keys.Contains("children") ? spawn["children"] : null, side == Sides.REBEL ? "terrist" : "police");
				if (group == null || !group.Keys.Contains("children"))
					return points;
				Vector3 offset = Position(spawn) + Position(group);
				JsonData children = group["children"];
				for (int i = 0; i < children.Count; i++) {
					var turn = Quaternion.identity;
					if (children[i].Keys.Contains("components"))
						for (int c = 0; c < children[i]["components"].Count; c++) {
							JsonData component = children[i]["components"][c];
							if (component.Keys.Contains("localEulerAngles"))
								turn = Quaternion.Euler(Vector(component["localEulerAngles"]));
						}
					points.Add(new KeyValuePair<Vector3, Quaternion>(offset + Position(children[i]), turn));
				}
				return points;
			}

			/// <summary>The places of the children of a scene object of the map (the bomb sites, the prop points).</summary>
			public static List<Vector3> ScenePoints(Map map, params string[] path)
			{
				string key = (map != null ? map.scene : string.Empty) + "/" + string.Join("/", path);
				if (scenePoints.TryGetValue(key, out var points))
					return points;
				scenePoints[key] = points = new List<Vector3>();
				string file = map == null || assets == null ? null : Path.Combine(assets, "Scenes", map.scene + ".json");
				if (file == null || !File.Exists(file))
					return points;
				JsonData group = JsonMapper.ToObject(File.ReadAllText(file));
				Vector3 offset = Vector3.zero;
				foreach (string name in path) {
					group = Child(group, name);
					if (group == null || !group.Keys.Contains("children"))
						return points;
					offset += Position(group);
					group = group["children"];
				}
				for (int i = 0; i < group.Count; i++)
					points.Add(offset + Position(group[i]));
				return points;
			}

			internal static JsonData Child(JsonData list, string name)
			{
				if (list == null)
					return null;
				if (!list.IsArray)
					return list.Keys.Contains("name") && (string)list["name"] == name ? list : null;
				for (int i = 0; i < list.Count; i++)
					if (list[i].Keys.Contains("name") && (string)list[i]["name"] == name)
						return list[i];
				return null;
			}

			internal static Vector3 Position(JsonData o)
			{
				return o.Keys.Contains("position") ? Vector(o["position"]) : Vector3.zero;
			}

			static Vector3 Vector(JsonData v)
			{
				Func<JsonData, float> n = x => x.IsInt ? (int)x : x.IsLong ? (long)x : (float)(double)x;
				return new Vector3(n(v[0]), n(v[1]), n(v[2]));
			}
		}
	}
}
