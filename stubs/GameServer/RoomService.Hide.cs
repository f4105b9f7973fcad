// Stand-in for the room server's hide-and-seek (mode 8): the rebels hide as props, the alliance
// seeks them; the props offered and chosen, the seekers' weapon groups, taunts,
// the hiders' points and the fight's result.
using System;
using System.Collections.Generic;
using System.Linq;
using client.data;
using com.syvanex.fight;
using com.syvanex.gclient;
using com.syvanex.user;
using gnet;

namespace GameServer
{
	// seeded from GameServer.json ("hide")
	public class HideSettings
	{
		// the SeekProp rows a hider may be offered (three at a time) and the gems a new offer costs
		public List<int> props = new List<int>();
		public int refreshGem;
		// the seekers' weapon groups (SeekWeaponGroup ids) and the weapons of each
		public List<SeekGroup> groups = new List<SeekGroup>();
		// a living hider earns a point each pointEvery seconds; the reward: exp and money per point
		// of score, and the winners' extra
		public int pointEvery;
		public double scoreExp;
		public double scoreMoney;
		public int winMoney;
	}

	public class SeekGroup
	{
		public int id;
		public List<int> weapons = new List<int>();
	}

	public partial class State
	{
		public HideSettings hide = new HideSettings();
	}

	public partial class Fighter
	{
		// the props offered to a hider, the prop he hides as and the points of his round
		public List<int> offer = new List<int>();
		public int prop, points;
	}

	public partial class Fight
	{
		public long nextPointAt = long.MaxValue;
	}

	public partial class RoomService
	{
		public const int MODE_HIDE = 8;

		/// <summary>Hide-and-seek has no rebirth: a found hider is out until the fight's end.</summary>
		void StartHide(Fight fight)
		{
			fight.relive = false;
		}

		/// <summary>
		/// Before each prepare: from the second round the sides swap (the seekers hide); everyone
		/// learns who hides, and each hider the three props offered to him (his prop machine turns
		/// them) and his time to choose, all before the prepare opens his window.
		/// </summary>
		void PrepareHide(Fight fight)
		{
			if (fight.round > 1)
				foreach (var f in fight.fighters.Values)
					f.side = f.side == Sides.REBEL ? Sides.ALLIANCE : Sides.REBEL;
			fight.nextPointAt = long.MaxValue;
			foreach (var f in fight.fighters.Values.Where(x => x.side == Sides.REBEL)) {
				f.prop = 0;
				f.points = 0;
				Broadcast(fight, new ScHideCampInfo { roleid = f.roleid, randid = random.Next(1000) });
				Offer(f);
				f.session?.Send(new ScReChooseThing { choosetime = state.battle.prepareTime });
			}
		}

		/// <summary>One joining in the prepare or the round learns who hides (and a hider, his offer).</summary>
		void JoinHide(Fight fight, Fighter joiner)
		{
			foreach (var f in fight.fighters.Values.Where(x => x.side == Sides.REBEL))
				joiner.session.Send(new ScHideCampInfo { roleid = f.roleid, randid = random.Next(1000) });
			if (joiner.side == Sides.REBEL && fight.phase == Fight.Phase.Prepare)
				joiner.session.Send(new ScRoundWinProp { props = joiner.offer.ToList() });
		}

		void Offer(Fighter f)
		{
			var props = state.hide.props;
			f.offer = Enumerable.Range(0, 3).Select(i => props.Count == 0 ? 0 : props[random.Next(props.Count)]).ToList();
			f.session?.Send(new ScRoundWinProp { props = f.offer.ToList() });
		}

		/// <summary>
		/// A pick of hide-and-seek: a hider's slot of the props offered (thing 0 to 2; -2 asks for a
		/// new offer, paid in gems), a seeker's weapon group (choose); everyone learns he chose.
		/// </summary>
		void HideChoose(Fight fight, Fighter f, CsHideChoose m)
		{
			f.choose = m.choose;
			f.thing = m.thing;
			if (f.side == Sides.REBEL && m.thing == -2) {
				if (f.role == null || !GameService.Pay(f.role, new Cost { gem = state.hide.refreshGem }))
					return;
				fight.game(f.roleid)?.Send(new ScAcountSync { gold = f.role.gold, money = f.role.money, diamond = f.role.diamond });
				Offer(f);
				return;
			}
			if (f.side == Sides.REBEL && m.thing >= 0 && m.thing < f.offer.Count)
				f.prop = f.offer[m.thing];
			Broadcast(fight, new ScHideChoose { roleid = f.roleid });
		}

		/// <summary>
		/// A hide-and-seek birth: a hider is born as his prop (no actor, no weapon; the first one
		/// offered when he chose none), a seeker with the weapons of the group he chose, paid at
		/// its row's price (gems, honor or gold; the first group when he can't pay).
		/// </summary>
		void BornHide(Fight fight, Fighter f)
		{
			if (f.side == Sides.REBEL) {
				if (f.prop == 0)
					f.prop = f.offer.FirstOrDefault();
				f.equips.Clear();
				f.weaponpos = -1;
				f.born.actorid = 0;
				f.born.propid = f.prop;
				f.born.equips = new Dictionary<int, int>();
				f.born.weaponpos = -1;
				return;
			}
			var group = state.hide.groups.Find(x => x.id == f.choose);
			var row = group == null ? null : Tables.seekGroups.Find(x => x.id == group.id);
			var r = f.role;
			if (row != null && r != null && GameService.Pay(r, new Cost { gem = row.diamondPrice, bloodGem = row.honorPrice, gold = row.goldPrice })) {
				if (row.diamondPrice + row.honorPrice + row.goldPrice > 0)
					fight.game(f.roleid)?.Send(new ScAcountSync { gold = r.gold, money = r.money, diamond = r.diamond });
			} else {
				group = state.hide.groups.FirstOrDefault();
			}
			if (group == null)
				return;
			f.equips.Clear();
			foreach (int id in group.weapons)
				if (Tables.items.TryGetValue(id, out com.syvanex.data.Item item))
					f.equips[item.equipPos] = id;
			Arm(f);
			f.born.equips = new Dictionary<int, int>(f.equips);
		}

		/// <summary>
		/// The round's judge: every hider found, the seekers win; at the time's end a hider still
		/// hidden wins for his side. Meanwhile each living hider earns his points.
		/// </summary>
		int JudgeHide(Fight fight, long now)
		{
			if (fight.nextPointAt == long.MaxValue)
				fight.nextPointAt = now + state.hide.pointEvery * 1000L;
			if (now >= fight.nextPointAt) {
				fight.nextPointAt = now + state.hide.pointEvery * 1000L;
				foreach (var f in fight.Present.Where(x => x.side == Sides.REBEL && x.Alive)) {
					f.score++;
					f.session.Send(new ScHideCampPoint { curpoint = ++f.points });
				}
			}
			var present = fight.Present.ToList();
			bool hidden = present.Any(f => f.side == Sides.REBEL && f.Alive);
			if (!hidden)
				return Sides.ALLIANCE;
			if (!present.Any(f => f.side == Sides.ALLIANCE))
				return Sides.REBEL;
			return now < fight.phaseEnd ? 0 : Sides.REBEL;
		}

		/// <summary>A hider's taunt: everyone hears it.</summary>
		void Taunt(Fight fight, Fighter f)
		{
			if (fight != null && f != null && f.Alive && f.side == Sides.REBEL)
				Broadcast(fight, new ScTaunt { roleid = f.roleid });
		}

		/// <summary>
		/// The fight's result: each one's side, finds, deaths and score, and his medal (the best
		/// seeker, the best hider); each one's reward from his score, the winners' extra, and the
		/// props hidden as (found ones negative).
		/// </summary>
		void FinishHide(Fight fight, int winside)
		{
			var present = fight.Present.ToList();
			var bestSeeker = present.Where(f => f.side == Sides.ALLIANCE).OrderByDescending(f => f.kills).FirstOrDefault();
			var bestHider = present.Where(f => f.side == Sides.REBEL).OrderByDescending(f => f.score).FirstOrDefault();
			var result = new ScHideFightResult { winside = winside, resulttable = present.ToDictionary(f => f.roleid, f => new HideFightResultInfo { side = f.side, killcount = f.kills,
				diecount = f.deaths, starscore = f.score, hidemedals = f == bestSeeker ? new Dictionary<int, int> { { 0, 1 } } : f == bestHider ? new Dictionary<int, int> { { 1, 1 } } : new Dictionary<int, int>() }) };
			foreach (var f in present) {
				bool win = f.side == winside;
				var detail = new ScHideSelfFightDetail { score = f.score, exp = (int)(f.score * state.hide.scoreExp), money = (int)(f.score * state.hide.scoreMoney) + (win ? state.hide.winMoney : 0),
					hideprops = f.side == Sides.REBEL && f.prop != 0 ? new List<int> { f.Alive ? f.prop : -f.prop } : new List<int>() };
				Session game = fight.game(f.roleid);
				if (f.role != null) {
					f.role.exp += detail.exp;
					f.role.money += detail.money;
					if (game != null) {
						game.Send(detail);
						game.Send(new ScAcountSync { gold = f.role.gold, money = f.role.money, diamond = f.role.diamond });
					}
				}
				f.session.Send(result);
			}
			Close(fight);
		}
	}
}
