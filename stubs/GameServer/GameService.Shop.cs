// Stand-in for the game server: the shop, the draws, repairs and the rewards of a logged-in role, priced and drawn from the server's tables (State.Shop.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using com.syvanex.equip;
using com.syvanex.fight;
using com.syvanex.generial;
using com.syvanex.login;
using com.syvanex.shop;
using com.syvanex.user;
using gnet;
using DepotItem = com.syvanex.item.Item;

namespace GameServer
{
	public partial class GameService
	{
		// what one request gave a role: the items and actors to sync
		class Gains
		{
			public readonly List<Item> items = new List<Item>();
			public readonly List<Owned> actors = new List<Owned>();
		}

		// refusals: not sold or nothing to do, not paid, not allowed (VIP level, limit)
		public const int SHOP_NONE = 1, SHOP_MONEY = 2, SHOP_DENIED = 3;

		readonly Random shopDice = new Random();

		bool HandleShop(Session s, Protocol p)
		{
			var r = s.role;
			var shop = state.shop;
			Today(r);
			switch (p) {
			case CsBuyActor m: {
				var offer = shop.actors.Find(x => x.id == m.actorid);
				var owned = r.actors.Find(x => x.id == m.actorid);
				int result = offer == null || (owned != null && owned.desttime == 0) || r.police == m.actorid || r.terrist == m.actorid ? SHOP_NONE : !Pay(r, offer.cost) ? SHOP_MONEY : 0;
				long desttime = 0;
				if (result == 0)
					desttime = Extend(r.actors, offer.id, offer.days).desttime;
				SendAccount(s);
				s.Send(new ScBuyActor { result = result, actorid = m.actorid, desttime = desttime });
				return true;
			}
			case CsBuy m: {
				// the store's goods (the client's Shop rows by id): num of them paid at once, their items into the depot
				var offer = shop.goods.Find(x => x.id == m.itemid);
				var gains = new Gains();
				if (offer != null && m.num > 0 && Pay(r, new Cost { gem = offer.cost.gem * m.num, bloodGem = offer.cost.bloodGem * m.num, gold = offer.cost.gold * m.num }))
					for (int i = 0; i < m.num; ++i)
						foreach (var prize in offer.prizes)
							Grant(r, prize, gains);
				Flush(s, gains);
				return true;
			}
			case CsBuyParts m: {
				// the part goes to the depot (the client counts it there); no reply of its own
				var offer = shop.parts.Find(x => x.id == m.partid);
				var held = r.items.Find(x => x.id == m.partid);
				var gains = new Gains();
				if (offer != null && (offer.maxHolding <= 0 || held == null || held.count < offer.maxHolding) && Pay(r, offer.cost))
					Grant(r, new Prize { item = offer.id }, gains);
				Flush(s, gains);
				return true;
			}
			case CsGiveItem m: {
				// an actor (type 1) bought for another role: the giver pays, the present goes to the other's mailbox
				var offer = m.type == 1 ? shop.actors.Find(x => x.id == m.itemid) : null;
				var other = state.FindRole(m.roleid);
				if (offer != null && other != null && other != r && Pay(r, offer.cost)) {
					Deliver(new Mail { to = other.id, from = r.name, title = "Present", content = r.name + " sends you a present",
						attachments = { new Attachment { type = 7, id = offer.id, num = offer.days } } });
					Console.WriteLine("GameServer: " + r.name + " gives actor " + offer.id + " to " + other.name);
				}
				SendAccount(s);
				return true;
			}
			case CsRepairItem m: {
				// the price the client shows, from the same Item rows: an armour's (type 2) repair dialog (gold 0) asks the
				// points worn, every other repair the row's repair cost per whole 100 points worn; in money
				var item = r.items.Find(x => x.id == m.itemid);
				RoomService.Tables.items.TryGetValue(m.itemid, out var row);
				int worn = item == null || row == null ? 0 : row.durability - item.duration;
				int price = worn <= 0 ? 0 : m.gold == 0 && row.type == 2 ? worn : RoomService.Tables.RepairPrice(item);
				int result = worn <= 0 ? SHOP_NONE : !Pay(r, new Cost { gold = price }) ? SHOP_MONEY : 0;
				var gains = new Gains();
				if (result == 0) {
					item.duration = row.durability;
					gains.items.Add(item);
				}
				Flush(s, gains);
				s.Send(new ScRepairItem { result = result, itemid = m.itemid });
				return true;
			}
			case CsRepairLastEquips m: {
				// every item the last fight wore back to full, for the fight's repair price (the sum of their prices)
				var items = r.lastFight == null ? new List<Item>() : r.items.Where(x => r.lastFight.items.Contains(x.id) && Worn(x) > 0).ToList();
				int price = items.Sum(RoomService.Tables.RepairPrice);
				int result = items.Count == 0 ? SHOP_NONE : !Pay(r, new Cost { gold = price }) ? SHOP_MONEY : 0;
				var gains = new Gains();
				if (result == 0)
					foreach (var item in items) {
						item.duration = RoomService.Tables.Durability(item.id);
						gains.items.Add(item);
					}
				Flush(s, gains);
				s.Send(new ScRepairLastEquips { result = result });
				return true;
			}
			case CsDoubleReward m: {
				// the last fight's base reward once more, for a price
				var fight = r.lastFight;
				int result = fight == null || fight.doubled ? SHOP_NONE : !Pay(r, shop.doubleReward) ? SHOP_MONEY : 0;
				if (result == 0) {
					fight.doubled = true;
					r.exp += fight.exp;
					r.money += fight.money;
					r.diamond += fight.bloodgem;
				}
				SendAccount(s);
				s.Send(new ScDoubleReward { result = result });
				return true;
			}
			case CsBuyCard m: {
				// a card still running is renewed at its renew price; either way it runs its days longer
				var row = shop.cards.Find(x => x.id == m.cardid);
				var owned = r.cards.Find(x => x.id == m.cardid);
				bool running = owned != null && owned.desttime > State.Now;
				int result = row == null ? SHOP_NONE : !Pay(r, new Cost { gem = running ? row.renewGem : row.priceGem }) ? SHOP_MONEY : 0;
				long desttime = 0;
				if (result == 0)
					desttime = Extend(r.cards, row.id, row.days).desttime;
				SendAccount(s);
				s.Send(new ScBuyCard { result = result, cardid = m.cardid, desttime = desttime });
				return true;
			}
			case CsBuyVipGift m: {
				var gift = shop.vipGifts.Find(x => x.id == m.giftid);
				int result = gift == null || r.vipGifts.Contains(gift.id) ? SHOP_NONE : r.vip < gift.vipLevel ? SHOP_DENIED : !Pay(r, gift.cost) ? SHOP_MONEY : 0;
				var gains = new Gains();
				if (result == 0) {
					r.vipGifts.Add(gift.id);
					foreach (var prize in gift.prizes)
						Grant(r, prize, gains);
				}
				Flush(s, gains);
				s.Send(new ScBuyVipGift { result = result, giftid = m.giftid });
				return true;
			}
			case CsRechargeHonor m: {
				// honour bought with gems; the client tells success only
				var row = shop.honors.Find(x => x.id == m.itemid);
				bool done = row != null && Pay(r, new Cost { gem = row.gem });
				if (done)
					r.diamond += row.honor + row.giftHonor;
				SendAccount(s);
				if (done)
					s.Send(new ScRechargeHonor { result = 0 });
				return true;
			}
			case CsGachaInfo m:
				SendGachaFree(s);
				return true;
			case CsGacha m:
				Gacha(s, m.type, m.times);
				return true;
			case CsGemLotteryInfo m:
				if (r.plate.Count == 0)
					DealPlate(r);
				s.Send(new ScGemLotteryInfo { cashpool = state.cashpool, gemlottery = state.bigPrize, historys = state.winners.ToList(),
					luckytickets = r.luckyTickets, exchangetickets = r.exchangeTickets,
					advancedgifts = r.plate.ToList(), finishedgifts = r.plateWon.ToList(), containsgift = PlateCleared(r) ? 1 : 0 });
				return true;
			case CsGemLottery m:
				GemLottery(s, m.times, m.type);
				return true;
			case CsGemLotteryAdvance m:
				GemLotteryAdvance(s);
				return true;
			case CsGemLotteryRefresh m: {
				// a cleared plate is dealt anew for nothing; the player's own refresh of one not cleared costs money
				if (PlateCleared(r) || (m.pay != 0 && Pay(r, new Cost { gold = shop.refreshMoney })))
					DealPlate(r);
				SendAccount(s);
				SendPlate(s);
				return true;
			}
			case CsBuyPveRewardTimes m:
				if (r.pveRefreshTimes > 0 && Pay(r, shop.pveAward)) {
					r.pveRefreshTimes--;
					r.pveRewardTimes++;
				}
				SendAccount(s);
				SendPveTimes(s);
				return true;
			case CsGetPveReward m: {
				// the PvE fight's reward, taken once, for one of the day's rewards; its card draws end with it
				var gains = new Gains();
				if (r.pveReward != null && r.pveRewardTimes > 0) {
					Grant(r, r.pveReward, gains);
					r.pveReward = null;
					r.pveRewardTimes--;
					r.pveLotteryTimes = 0;
				}
				Flush(s, gains);
				SendPveTimes(s);
				return true;
			}
			case CsPveLottery m: {
				// a card of the reward waiting: the first draw is free, the next one paid; its prize drawn from the pool of
				// its type (1 normal, 3 special)
				var pool = shop.pveLotteries.Where(x => x.type == m.type).ToList();
				if (r.pveReward == null || r.pveRewardTimes < 1 || r.pveLotteryTimes < 1 || pool.Count == 0
					|| (r.pveLotteryTimes < 2 && !Pay(r, shop.pveLottery))) {
					SendAccount(s);
					SendPveTimes(s);
					return true;
				}
				r.pveLotteryTimes--;
				var prize = pool[shopDice.Next(pool.Count)];
				var gains = new Gains();
				Grant(r, prize, gains);
				Flush(s, gains);
				s.Send(new ScPveLottery { result = prize.id });
				return true;
			}
			case CsGetFightReward m: {
				// a first fight's reward, once it is won (1) and not yet taken
				int task = (int)m.task;
				var reward = task < shop.fightRewards.Count ? shop.fightRewards[task] : null;
				if (reward != null && FightTask(r, task) == 1) {
					SetFightTask(r, task, 2);
					var gains = new Gains();
					Grant(r, reward, gains);
					Flush(s, gains);
					s.Send(new ScGetFightReward { result = 0, gem = reward.gem, bloodgem = reward.honor, gold = reward.gold });
				}
				SendFightRewards(s);
				return true;
			}
			case CsGetScoreReward m:
				// the score reward, once, from a top rate of scoreRate
				if (r.topRate >= shop.scoreRate && !r.scoreRewarded) {
					r.scoreRewarded = true;
					var gains = new Gains();
					Grant(r, shop.scoreReward, gains);
					Flush(s, gains);
					s.Send(new ScGetScoreReward { result = 0, bloodgem = shop.scoreReward.honor, gold = shop.scoreReward.gold });
				}
				SendScoreReward(s);
				return true;
			case CsDailyTaskReward m: {
				// a task done its times is paid once; its progress is then -1
				var task = shop.dailyTasks.Find(x => x.id == m.taskid);
				var progress = r.dailyTasks.Find(x => x.id == m.taskid);
				if (task != null && progress != null && progress.value >= task.times) {
					progress.value = -1;
					r.gold += task.gem;
					r.diamond += task.honor;
					r.money += task.gold;
					r.exp += task.exp;
					SendAccount(s);
				}
				s.Send(new ScDailyTaskAdvance { taskid = m.taskid, progress = progress == null ? 0 : progress.value });
				return true;
			}
			// no reply in the client's protocol: kept and logged
			case CsFreshmanProgress m:
				r.freshman = m.progress;
				Console.WriteLine("GameServer: " + r.name + " freshman progress " + m.progress);
				return true;
			case CsFreshmanResult m:
				r.freshmanResult = m.result;
				Console.WriteLine("GameServer: " + r.name + " freshman result " + m.result);
				return true;
			case CsReport m:
				state.reports.Add(new Report { from = r.id, reason = m.reason, criminal = m.criminalid, extinfo = m.extinfo, roomid = m.roomid });
				Console.WriteLine("GameServer: " + r.name + " reports " + m.criminalid + " (reason " + m.reason + ", room " + m.roomid + "): " + m.extinfo);
				return true;
			case global::syvanex.CsSNSShared m:
				r.shares++;
				Console.WriteLine("GameServer: " + r.name + " shared (" + r.shares + ")");
				return true;
			}
			return false;
		}

		// What the role's recharges made: his VIP level, the first recharge, the gems recharged.
		void SendRecharged(Session s)
		{
			var r = s.role;
			s.Send(new ScVipInfo { viplevel = r.vip, accumulate = r.recharged });
			s.Send(new ScFirstAddCashSync { status = r.recharged > 0 ? 1 : 0, used = new List<int>() });
			s.Send(new ScCashGemAll { cashgemall = r.cashGems });
		}

		// The role's shop state after the login: VIP, cards, gifts, daily tasks, free draws, PvE rewards and the
		// first fights' and score rewards.
		void SendShop(Session s)
		{
			var r = s.role;
			Today(r);
			SendRecharged(s);
			s.Send(new ScCashList { cashs = state.shop.cashs });
			s.Send(new ScCardInfo { cards = r.cards.ToDictionary(x => x.id, x => x.desttime) });
			s.Send(new ScVipGiftInfo { bought = r.vipGifts.ToList() });
			s.Send(new ScDailyTaskInfo { progress = state.shop.dailyTasks.ToDictionary(x => x.id, x => r.dailyTasks.Find(t => t.id == x.id)?.value ?? 0) });
			SendGachaFree(s);
			SendPveTimes(s);
			SendFightRewards(s);
			SendScoreReward(s);
		}

		// a new day: the free draws and the PvE rewards come back; the daily tasks start over (not the seed's)
		void Today(Role r)
		{
			int today = (int)(State.Now / 86400);
			if (r.day == today)
				return;
			if (r.day != 0)
				r.dailyTasks.Clear();
			r.day = today;
			r.commonFreesUsed = 0;
			r.pveRewardTimes = state.shop.pveRewardTimes;
			r.pveRefreshTimes = state.shop.pveRefreshTimes;
		}

		internal static bool Pay(Role r, Cost c)
		{
			if (c == null || r.gold < c.gem || r.diamond < c.bloodGem || r.money < c.gold)
				return false;
			r.gold -= c.gem;
			r.diamond -= c.bloodGem;
			r.money -= c.gold;
			return true;
		}

		// held from now on for days more (0: for good)
		static Owned Extend(List<Owned> list, int id, int days)
		{
			var owned = list.Find(x => x.id == id);
			if (owned == null)
				list.Add(owned = new Owned { id = id, desttime = -1 });
			if (days <= 0)
				owned.desttime = 0;
			else if (owned.desttime != 0)
				owned.desttime = Math.Max(State.Now, owned.desttime) + days * 86400L;
			return owned;
		}

		// Gives a prize (its currencies times scale); 1 when its item or actor was held already, else 0.
		int Grant(Role r, Prize p, Gains gains, int scale = 1)
		{
			bool held = false;
			if (p.item > 0) {
				var item = r.items.Find(x => x.id == p.item);
				held = item != null;
				if (item == null)
					r.items.Add(item = new Item { id = p.item, duration = RoomService.Tables.Durability(p.item) });
				if (p.days > 0) {
					// a timed item runs longer; one held for good stays so
					if (!held || item.desttime > 0)
						item.desttime = Math.Max(State.Now, item.desttime) + p.days * 86400L;
					item.count = Math.Max(item.count, 1);
				} else {
					item.count += p.num;
					item.desttime = 0;
				}
				if (!gains.items.Contains(item))
					gains.items.Add(item);
			}
			if (p.actor > 0) {
				var owned = r.actors.Find(x => x.id == p.actor);
				held = owned != null && (owned.desttime == 0 || owned.desttime > State.Now);
				owned = Extend(r.actors, p.actor, p.days);
				if (!gains.actors.Contains(owned))
					gains.actors.Add(owned);
			}
			r.gold += p.gem * scale;
			r.diamond += p.honor * scale;
			r.money += p.gold * scale;
			r.exp += p.exp * scale;
			r.luckyTickets += p.coupon;
			return held ? 1 : 0;
		}

		// the depot's changes, the actors won (the client adds an actor through ScBuyActor), the account
		void Flush(Session s, Gains gains)
		{
			if (gains.items.Count > 0)
				s.Send(new com.syvanex.item.ScItemChange { code = 0, items = gains.items.Select(x => new DepotItem { id = x.id, subcount = x.count, duration = x.duration, desttime = x.desttime }).ToList() });
			foreach (var actor in gains.actors)
				s.Send(new ScBuyActor { result = 0, actorid = actor.id, desttime = actor.desttime });
			SendAccount(s);
		}

		int Worn(Item item)
		{
			return Math.Max(0, RoomService.Tables.Durability(item.id) - item.duration);
		}

		// times 0 is a free draw (common: today's frees after the wait; super: after the wait), 1 and 10 are paid
		void Gacha(Session s, int type, int times)
		{
			var r = s.role;
			var shop = state.shop;
			var row = shop.gachas.Find(x => x.type == type);
			var result = new ScGachaResult();
			var gains = new Gains();
			long now = State.Now;
			int draws = 0;
			if (row == null || row.prizes.Count == 0 || r.vip < row.vipLevel) {
			} else if (times == 0) {
				if (type == (int)GachaType.Low && r.commonFreesUsed < shop.commonFrees && now >= r.commonNext) {
					r.commonFreesUsed++;
					r.commonNext = now + shop.commonFreeWait;
					draws = 1;
				} else if (type == (int)GachaType.Mid && now >= r.superNext) {
					r.superNext = now + shop.superFreeWait;
					draws = 1;
				}
			} else if ((times == 1 || times == 10) && Pay(r, times == 1 ? row.once : row.ten)) {
				draws = times;
			}
			for (int i = 0; i < draws; ++i) {
				var prize = row.prizes[shopDice.Next(row.prizes.Count)];
				result.gachas.Add(prize.id);
				result.status.Add(Grant(r, prize, gains));
			}
			Flush(s, gains);
			SendGachaFree(s);
			s.Send(result);
		}

		// with the big draw's top prizes, the month's and the day's, each in turn through its pool
		void SendGachaFree(Session s)
		{
			var r = s.role;
			var big = state.shop.gachas.Find(x => x.type == (int)GachaType.High).prizes;
			s.Send(new ScGachaFreeInfo { commonfrees = Math.Max(0, state.shop.commonFrees - r.commonFreesUsed), commontotal = state.shop.commonFrees,
				commonnext = (int)r.commonNext, supernext = (int)r.superNext,
				topmonth = big[DateTime.UtcNow.Month % big.Count].id, topdaily = big[(int)(State.Now / 86400 % big.Count)].id });
		}

		// The roulette (plate 1 normal, 2 silver, 3 golden: a spin costs 1, 10, 100 times the normal one and its
		// currency prizes are as many times larger). Lucky tickets pay for spins on the normal plate first; part of
		// each payment fills the cash pool, and a pool prize takes its share of it.
		void GemLottery(Session s, int times, int type)
		{
			var r = s.role;
			var shop = state.shop;
			int multiple = type == 1 ? 1 : type == 2 ? 10 : type == 3 ? 100 : 0;
			var results = new List<LotteryHistoryInfo>();
			var gains = new Gains();
			int tickets = type == 1 ? Math.Min(r.luckyTickets, times) : 0;
			int gems = (times - tickets) * shop.rouletteGem * multiple;
			if (r.recharged > 0 && multiple > 0 && times >= 1 && times <= 10 && shop.lotteries.Count > 0 && Pay(r, new Cost { gem = gems })) {
				r.luckyTickets -= tickets;
				r.exchangeTickets += times * multiple;
				state.cashpool += gems * shop.poolShare / 100;
				for (int i = 0; i < times; ++i)
					results.Add(Spin(r, shop.lotteries[shopDice.Next(shop.lotteries.Count)], gains, multiple));
			}
			Flush(s, gains);
			s.Send(new ScGemLottery { cashpool = state.cashpool, results = results, luckytickets = r.luckyTickets, exchangetickets = r.exchangeTickets });
		}

		LotteryHistoryInfo Spin(Role r, Prize prize, Gains gains, int multiple)
		{
			int value = prize.item > 0 ? prize.num : (prize.gem + prize.honor + prize.gold + prize.exp) * multiple + prize.coupon;
			Grant(r, prize, gains, multiple);
			if (prize.poolRatio > 0) {
				long won = state.cashpool * prize.poolRatio / 100;
				state.cashpool -= won;
				r.gold += (int)won;
				value = (int)won;
			}
			var info = new LotteryHistoryInfo { rolename = r.name, id = prize.id, value = value };
			if (prize.broadcast) {
				state.winners.Add(info);
				if (state.winners.Count > 20)
					state.winners.RemoveAt(0);
			}
			if (prize.poolRatio > 0)
				state.bigPrize = info;
			return info;
		}

		// The advanced plate (VIP advanceVip and up): each draw wins one of its gifts not yet won, for the price of
		// the gifts won so far.
		void GemLotteryAdvance(Session s)
		{
			var r = s.role;
			var shop = state.shop;
			if (r.plate.Count == 0)
				DealPlate(r);
			var left = r.plate.Except(r.plateWon).ToList();
			int price = shop.advancePrices.Count == 0 ? 0 : shop.advancePrices[Math.Min(r.plateWon.Count, shop.advancePrices.Count - 1)];
			if (r.recharged <= 0 || r.vip < shop.advanceVip || left.Count == 0 || shop.advancePrices.Count == 0 || !Pay(r, new Cost { gem = price })) {
				SendAccount(s);
				SendPlate(s);
				return;
			}
			int pos = left[shopDice.Next(left.Count)];
			var prize = shop.lotteries.Find(x => x.id == shop.advancedPlate[pos]) ?? new Prize { id = shop.advancedPlate[pos] };
			var gains = new Gains();
			var result = Spin(r, prize, gains, 1);
			r.plateWon.Add(pos);
			Flush(s, gains);
			s.Send(new ScGemLotteryAdvance { result = result, pos = pos, advancedgifts = r.plate.ToList(), finishedgifts = r.plateWon.ToList(), containsgift = PlateCleared(r) ? 1 : 0 });
		}

		// advancedGifts of the plate's cells, drawn anew
		void DealPlate(Role r)
		{
			var cells = Enumerable.Range(0, state.shop.advancedPlate.Count).OrderBy(x => shopDice.Next()).ToList();
			r.plate = cells.Take(state.shop.advancedGifts).OrderBy(x => x).ToList();
			r.plateWon.Clear();
		}

		// every gift of the plate won: its refresh is free
		static bool PlateCleared(Role r)
		{
			return r.plate.Count > 0 && r.plate.All(r.plateWon.Contains);
		}

		void SendPlate(Session s)
		{
			var r = s.role;
			s.Send(new ScGemLotteryPlate { advancedgifts = r.plate.ToList(), finishedgifts = r.plateWon.ToList(), containsgift = PlateCleared(r) ? 1 : 0 });
		}

		void SendPveTimes(Session s)
		{
			var r = s.role;
			s.Send(new ScPveRewardTimes { rewardtimes = r.pveRewardTimes, refreshtimes = r.pveRefreshTimes, lotterytimes = r.pveReward == null ? 0 : r.pveLotteryTimes });
		}

		static int FightTask(Role r, int task)
		{
			return task == 0 ? r.roomTask : task == 1 ? r.robotTask : task == 2 ? r.rangeTask : 0;
		}

		static void SetFightTask(Role r, int task, int value)
		{
			if (task == 0) r.roomTask = value;
			else if (task == 1) r.robotTask = value;
			else if (task == 2) r.rangeTask = value;
		}

		void SendFightRewards(Session s)
		{
			var r = s.role;
			s.Send(new ScFightRewardInfo { roomtask = r.roomTask, robottask = r.robotTask, rangetask = r.rangeTask });
		}

		void SendScoreReward(Session s)
		{
			var r = s.role;
			s.Send(new ScScoreRewardInfo { rankscore = r.rankScore, rangescore = r.rangeScore, robotscore = r.robotScore, toprate = r.topRate, rewardstatu = r.scoreRewarded ? 1 : 0 });
		}
	}
}
