// Stand-in for the room server's modes on top of the room's fight: bomb (2), biochemistry (5) and item mode (6).
using System;
using System.Collections.Generic;
using System.Linq;
using client.data;
using com.syvanex.fight;
using com.syvanex.gclient;
using UnityEngine;
using GameRule = com.syvanex.data.GameRule;
using Gun = com.syvanex.data.Gun;
using Map = com.syvanex.data.Map;

namespace GameServer
{
	public partial class Fight
	{
		// bomb: its carrier (-1: none, it lies loose or planted), its state (0 carried or loose, 1 being
		// planted, 2 planted, 4 being defused), the one who plants or defuses it and when he is done, who planted it,
		// where it lies, when it blows up, and the rule's blast time and blast (a grenade id)
		public int bombCarrier = -1, bombState, bombOperator = -1, bombPlanter;
		public long bombActionEnd, bombBlastAt;
		public Vector3 bombPos;
		public int blastTime, blastId;
		// biochemistry: when the round's first infection comes (0: it came)
		public long infectAt;
		// item mode: the props lying (drop id -> prop id and place; in biochemistry the supply boxes,
		// BIO_BOX or BULLET_BOX) and from when they can be picked up (they land first), and the skill
		// props each one holds
		public long pickableAt;
		public Dictionary<int, KeyValuePair<int, Vector3>> drops = new Dictionary<int, KeyValuePair<int, Vector3>>();
		public Dictionary<int, List<int>> skills = new Dictionary<int, List<int>>();
	}

	/// <summary>The modes' settings (GameServer.json, "modes"); times in seconds, distances in metres.</summary>
	public class ModeSettings
	{
		// bomb: the time to plant and to defuse, how near a site or the bomb a fighter must stand,
		// and the blast's range and damage at its middle
		public int plantTime;
		public int defuseTime;
		public double reach;
		public double blastRange;
		public double blastDamage;
		// biochemistry: the lead-in before the first infection
		public int bioLeadIn;
		// item mode: the props dropped at each round's start, one at each prop point of the map
		public List<int> props = new List<int>();
	}

	public partial class State
	{
		public ModeSettings modes = new ModeSettings();
	}

	public partial class RoomService
	{
		public const int MODE_BOMB = 2, MODE_BIOCHEMISTRY = 5, MODE_ITEM = 6;
		// ScBombOper's operations
		const int BOMB_PLANT = 1, BOMB_PLANTED = 2, BOMB_DEFUSE = 4, BOMB_DEFUSED = 5, BOMB_DEFUSE_STOP = 6, BOMB_PICKED = 7, BOMB_DROPPED = 8;
		// the prop types that are skills (ItemModeLogic.TypeTelesport to TypeDirectionalRocket)
		const int SKILL_FIRST = 7, SKILL_LAST = 11;
		// the biochemistry's supply boxes among the drops
		const int BIO_BOX = -1, BULLET_BOX = -2;

		/// <summary>The fight's mode: the rule's blast; in biochemistry everyone starts human (side 1).</summary>
		void StartMode(Fight fight, GameRule rule)
		{
			fight.blastTime = rule != null ? rule.boomBlastTime : 0;
			fight.blastId = rule != null ? rule.blastId : 0;
			if (fight.mode == MODE_BIOCHEMISTRY)
				foreach (var f in fight.fighters.Values)
					f.side = Sides.ALLIANCE;
		}

		/// <summary>The time before the round proper: the biochemistry's lead-in to the first infection.</summary>
		int LeadIn(Fight fight)
		{
			return fight.mode == MODE_BIOCHEMISTRY ? state.modes.bioLeadIn : 0;
		}

		/// <summary>
		/// A round begins (everyone born): a rebel carries the bomb; the infection is timed, the
		/// infected of the last round are human again; the props are dropped at the map's prop points.
		/// </summary>
		void RoundMode(Fight fight)
		{
			long now = Now;
			switch (fight.mode) {
			case MODE_BOMB: {
				fight.bombState = 0;
				fight.bombOperator = -1;
				var rebels = fight.Present.Where(f => f.side == Sides.REBEL && f.Alive).ToList();
				fight.bombCarrier = rebels.Count > 0 ? rebels[random.Next(rebels.Count)].roleid : -1;
				if (fight.bombCarrier != -1)
					Broadcast(fight, new ScBombOper { roleid = fight.bombCarrier, operate = BOMB_PICKED });
				break;
			}
			case MODE_BIOCHEMISTRY:
			case MODE_ITEM: {
				// the props (item mode), or a health box and an ammo box (biochemistry), at the prop points
				fight.infectAt = fight.mode == MODE_BIOCHEMISTRY ? now + LeadIn(fight) * 1000L : 0;
				fight.drops.Clear();
				fight.skills.Clear();
				fight.pickableAt = now + 2000L;
				var points = Tables.ScenePoints(fight.map, "PropPoints");
				var drops = fight.mode == MODE_ITEM ? state.modes.props : new List<int> { BIO_BOX, BULLET_BOX };
				for (int i = 0; i < points.Count && i < drops.Count; i++) {
					int dropid = ++fight.nextSerial;
					fight.drops[dropid] = new KeyValuePair<int, Vector3>(drops[i], points[i]);
					if (drops[i] == BIO_BOX)
						Broadcast(fight, new ScBioBoxDrop { dropid = dropid, pos = points[i].toBean() });
					else if (drops[i] == BULLET_BOX)
						Broadcast(fight, new ScBioBulletBoxDrop { dropid = dropid, pos = points[i].toBean() });
					else
						Broadcast(fight, new ScPropDrop { dropid = dropid, propid = drops[i], pos = points[i].toBean() });
				}
				break;
			}
			}
		}

		/// <summary>What the players' places make happen in the round; a side that wins the round by it, else 0.</summary>
		int TickMode(Fight fight, long now)
		{
			switch (fight.mode) {
			case MODE_BOMB:
				return TickBomb(fight, now);
			case MODE_BIOCHEMISTRY:
				if (fight.infectAt > 0 && now >= fight.infectAt) {
					// the first infected (the matrix) is drawn among the humans; he is born again a zombie
					fight.infectAt = 0;
					var humans = fight.Present.Where(f => f.side == Sides.ALLIANCE && f.Alive).ToList();
					if (humans.Count > 1) {
						var matrix = humans[random.Next(humans.Count)];
						matrix.side = Sides.REBEL;
						Broadcast(fight, new ScBioBoss { roleid = matrix.roleid });
						Born(fight, matrix);
					}
				}
				TickDrops(fight, now);
				break;
			case MODE_ITEM:
				TickDrops(fight, now);
				break;
			}
			return 0;
		}

		/// <summary>A prop or box is picked up by the first living fighter within reach of it.</summary>
		void TickDrops(Fight fight, long now)
		{
			if (now >= fight.pickableAt)
				foreach (var drop in fight.drops.ToList()) {
					var picker = fight.Present.FirstOrDefault(f => f.Alive && Vector3.Distance(PositionOf(f), drop.Value.Value) <= state.modes.reach);
					if (picker == null)
						continue;
					fight.drops.Remove(drop.Key);
					Pickup(fight, picker, drop.Value.Key);
					Broadcast(fight, new ScPickupItem { roleid = picker.roleid, dropid = drop.Key });
				}
		}

		/// <summary>
		/// The carrier in a bomb site plants the bomb (it takes the plant time); it blows up after the
		/// rule's blast time (the rebels' round) unless a police officer at it defuses it first (the
		/// police's round). A loose bomb is picked up by a rebel who comes to it.
		/// </summary>
		int TickBomb(Fight fight, long now)
		{
			var s = state.modes;
			fight.fighters.TryGetValue(fight.bombCarrier, out Fighter carrier);
			fight.fighters.TryGetValue(fight.bombOperator, out Fighter op);
			switch (fight.bombState) {
			case 0:
				if (carrier == null) {
					var picker = fight.Present.FirstOrDefault(f => f.side == Sides.REBEL && f.Alive && Vector3.Distance(PositionOf(f), fight.bombPos) <= s.reach);
					if (picker != null) {
						fight.bombCarrier = picker.roleid;
						Broadcast(fight, new ScBombOper { roleid = picker.roleid, operate = BOMB_PICKED });
					}
				} else if (carrier.Alive && Tables.ScenePoints(fight.map, "GameElements", "Sites").Any(site => Vector3.Distance(PositionOf(carrier), site) <= s.reach)) {
					fight.bombState = 1;
					fight.bombOperator = carrier.roleid;
					fight.bombActionEnd = now + s.plantTime * 1000L;
					Broadcast(fight, new ScBombOper { roleid = carrier.roleid, operate = BOMB_PLANT });
				}
				break;
			case 1:
				if (now < fight.bombActionEnd)
					break;
				fight.bombState = 2;
				fight.bombPlanter = op.roleid;
				fight.bombCarrier = fight.bombOperator = -1;
				fight.bombPos = PositionOf(op);
				fight.bombBlastAt = now + fight.blastTime * 1000L;
				fight.phaseEnd = Math.Max(fight.phaseEnd, fight.bombBlastAt + 1000L);
				Broadcast(fight, new ScBombPos { bombPos = fight.bombPos.toBean() });
				Broadcast(fight, new ScBombOper { roleid = op.roleid, operate = BOMB_PLANTED });
				break;
			case 2:
			case 4:
				if (now >= fight.bombBlastAt)
					return Explode(fight);
				if (fight.bombState == 4) {
					if (op == null || !op.Alive || Vector3.Distance(PositionOf(op), fight.bombPos) > s.reach) {
						fight.bombState = 2;
						fight.bombOperator = -1;
						Broadcast(fight, new ScBombOper { roleid = op != null ? op.roleid : 0, operate = BOMB_DEFUSE_STOP });
					} else if (now >= fight.bombActionEnd) {
						Broadcast(fight, new ScBombOper { roleid = op.roleid, operate = BOMB_DEFUSED });
						return Sides.ALLIANCE;
					}
					break;
				}
				var defuser = fight.Present.FirstOrDefault(f => f.side == Sides.ALLIANCE && f.Alive && Vector3.Distance(PositionOf(f), fight.bombPos) <= s.reach);
				if (defuser != null) {
					fight.bombState = 4;
					fight.bombOperator = defuser.roleid;
					fight.bombActionEnd = now + s.defuseTime * 1000L;
					Broadcast(fight, new ScBombOper { roleid = defuser.roleid, operate = BOMB_DEFUSE });
				}
				break;
			}
			return 0;
		}

		/// <summary>The bomb blows up: everyone within its range is hurt, less with the distance; the rebels win the round.</summary>
		int Explode(Fight fight)
		{
			var damages = new List<TargetDamage>();
			var dead = new List<Fighter>();
			var up = Vector3.up * (float)(state.battle.bodyHeight * 0.5);
			foreach (var target in fight.Present.Where(x => x.Alive)) {
				Vector3 pos = PositionOf(target);
				float distance = Vector3.Distance(fight.bombPos, pos);
				if (distance >= state.modes.blastRange)
					continue;
				float damage = (float)(state.modes.blastDamage * (1.0 - distance / state.modes.blastRange));
				target.hp -= damage;
				damages.Add(new TargetDamage(target.roleid, damage, 0, 0f, 2, distance, up.toBean(), pos.toBean()));
				if (!target.Alive)
					dead.Add(target);
			}
			fight.bombState = 0;
			Broadcast(fight, new ScBombExplode { roleid = fight.bombPlanter, grenadeid = fight.blastId, targets = damages });
			fight.fighters.TryGetValue(fight.bombPlanter, out Fighter planter);
			foreach (var target in dead)
				Kill(fight, target, planter, fight.blastId, KILL_NORMAL);
			return Sides.REBEL;
		}

		/// <summary>A bomb carrier or planter who dies drops it where he fell.</summary>
		void DropBomb(Fight fight, Fighter dead)
		{
			if (fight.mode != MODE_BOMB || dead.roleid != fight.bombCarrier || fight.bombState > 1)
				return;
			fight.bombState = 0;
			fight.bombCarrier = fight.bombOperator = -1;
			fight.bombPos = PositionOf(dead);
			Broadcast(fight, new ScBombOper { roleid = dead.roleid, operate = BOMB_DROPPED });
			Broadcast(fight, new ScBombPos { bombPos = fight.bombPos.toBean() });
		}

		/// <summary>
		/// The round's judge in the modes, -1 where the fight's own applies. Bomb: a planted bomb
		/// holds the round (it blows up or is defused) unless the police are wiped out; at the time's
		/// end without it the police win. Biochemistry: no human left, the zombies win; at the time's
		/// end with a human left, the humans. PvE and hide-and-seek have their own judges.
		/// </summary>
		int JudgeMode(Fight fight, long now)
		{
			if (fight.mode == MODE_PVE)
				return JudgeStage(fight, now);
			if (fight.mode == MODE_HIDE)
				return JudgeHide(fight, now);
			var present = fight.Present.ToList();
			if (fight.mode == MODE_BOMB) {
				bool police = present.Any(f => f.side == Sides.ALLIANCE && f.Alive);
				if (fight.bombState >= 2)
					return police || !present.Any(f => f.side == Sides.ALLIANCE) ? 0 : Sides.REBEL;
				if (now >= fight.phaseEnd)
					return Sides.ALLIANCE;
				return -1;
			}
			if (fight.mode == MODE_BIOCHEMISTRY) {
				if (fight.infectAt == 0 && !present.Any(f => f.side == Sides.ALLIANCE))
					return Sides.REBEL;
				return now >= fight.phaseEnd ? Sides.ALLIANCE : 0;
			}
			return -1;
		}

		/// <summary>
		/// In biochemistry a zombie's hit infects the human it hits instead of hurting him: he turns
		/// zombie and is born again as one, and the zombie gains a kill's score and exp.
		/// </summary>
		bool Infect(Fight fight, Fighter zombie, Fighter human)
		{
			if (fight.mode != MODE_BIOCHEMISTRY || zombie.side != Sides.REBEL || human.side != Sides.ALLIANCE)
				return false;
			human.side = Sides.REBEL;
			zombie.kills++;
			zombie.score += state.battle.killScore;
			Broadcast(fight, new ScBioInfected { roleid = human.roleid });
			Broadcast(fight, new ScBioExp { roleid = zombie.roleid, exp = zombie.kills, starscore = zombie.score });
			Broadcast(fight, new ScScore { roleid = zombie.roleid, killnum = zombie.kills, deathtimes = zombie.deaths, score = zombie.score });
			Born(fight, human);
			return true;
		}

		/// <summary>A picked prop: a skill is kept for him to use; a refill or box takes effect at once (ammo, health).</summary>
		void Pickup(Fight fight, Fighter f, int propid)
		{
			if (propid == BIO_BOX)
				f.hp = (float)state.battle.hp;
			else if (propid == BULLET_BOX)
				foreach (var pos in f.equips.Keys)
					if (Tables.guns.TryGetValue(f.equips[pos], out Gun gun))
						f.reserves[pos] = Math.Max(0, gun.ammo - gun.clip);
			var prop = Tables.props.Find(x => x.id == propid);
			if (prop == null)
				return;
			if (prop.type >= SKILL_FIRST && prop.type <= SKILL_LAST) {
				if (!fight.skills.TryGetValue(f.roleid, out var held))
					fight.skills[f.roleid] = held = new List<int>();
				held.Add(propid);
			} else if (prop.type == 6) {
				f.hp = (float)state.battle.hp;
			}
		}

		/// <summary>The teleport skill: one he holds takes him to the place his client chose; everyone sees him move.</summary>
		void Telesport(Fight fight, Fighter f, bool playing, CsTelesport m)
		{
			if (!playing || !fight.skills.TryGetValue(f.roleid, out var held) || !held.Remove(m.propid))
				return;
			Broadcast(fight, new ScTelesport { roleid = f.roleid, pos = m.pos, servertime = Now });
		}
	}
}
