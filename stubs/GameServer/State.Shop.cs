// Stand-in for the game server's database, the shop's part (GameService.Shop.cs): the server's own price and prize tables (key "shop" of GameServer.json), each role's purchases, draws and rewards, and the roulette's shared pool.
using System;
using System.Collections.Generic;
using com.syvanex.shop;

namespace GameServer
{
	// A price as the client's tables write it: gem is the role's gold, bloodGem its diamond (honour),
	// gold its money (UserManager.CanBuy reads them so).
	public class Cost
	{
		public int gem;
		public int bloodGem;
		public int gold;
	}

	// What a prize row gives: an item (num of it, or days it lasts; 0 for good), an actor (days; 0 for good),
	// currencies (gem, honor, gold as in Cost) and exp. Draws and cards name the row by its id in the client's
	// table (GemGacha, GemLottery, LotteryReward).
	public class Prize
	{
		public int id;
		public int item;
		public int num = 1;
		public int actor;
		public int days;
		public int gem;
		public int honor;
		public int gold;
		public int exp;
		// the roulette: lucky tickets won, the share of the cash pool won (percent), told to everyone
		public int coupon;
		public int poolRatio;
		public bool broadcast;
		// the PvE cards: 1 normal, 3 special
		public int type;
	}

	// what the server sells once paid for: actors (days they last), research parts (most held), VIP gifts (level, contents)
	public class Offer
	{
		public int id;
		public Cost cost = new Cost();
		public int days;
		public int maxHolding;
		public int vipLevel;
		public List<Prize> prizes = new List<Prize>();
	}

	public class CardRow
	{
		public int id;
		public int priceGem;
		public int renewGem;
		public int days;
	}

	// honour bought with gems
	public class HonorRow
	{
		public int id;
		public int gem;
		public int honor;
		public int giftHonor;
	}

	// a draw (GachaType: 0 common for honour, 1 super for gems, 2 the big draw) and its pool
	public class GachaRow
	{
		public int type;
		public int vipLevel;
		public Cost once = new Cost();
		public Cost ten = new Cost();
		public List<Prize> prizes = new List<Prize>();
	}

	public class DailyTaskRow
	{
		public int id;
		public int times;
		public int gem;
		public int honor;
		public int gold;
		public int exp;
	}

	public class Shop
	{
		public List<Offer> actors = new List<Offer>();
		// the store's goods: the client's Shop row id, its price and the items it gives
		public List<Offer> goods = new List<Offer>();
		public List<Offer> parts = new List<Offer>();
		public List<Offer> vipGifts = new List<Offer>();
		public List<CardRow> cards = new List<CardRow>();
		public List<HonorRow> honors = new List<HonorRow>();
		public List<GachaRow> gachas = new List<GachaRow>();
		// free common draws a day and the wait after each; the wait after a free super draw (seconds)
		public int commonFrees;
		public int commonFreeWait;
		public int superFreeWait;
		// the roulette: gems a spin on the normal plate (silver 10, golden 100 times that), the share of each
		// payment that goes to the cash pool (percent), the prizes; the advanced plate: the VIP level it needs,
		// its cells' prizes by position, how many of them carry a gift, the price of each gift won in turn
		// (gems), and what a refresh costs (money)
		public int rouletteGem;
		public int poolShare;
		public List<Prize> lotteries = new List<Prize>();
		public int advanceVip;
		public List<int> advancedPlate = new List<int>();
		public int advancedGifts;
		public List<int> advancePrices = new List<int>();
		public int refreshMoney;
		// PvE: rewards a day, buys of one more a day and their price, card draws a reward (the first free),
		// a paid card's price, the cards' prizes
		public int pveRewardTimes;
		public int pveRefreshTimes;
		public Cost pveAward = new Cost();
		public int pveLotteryTimes;
		public Cost pveLottery = new Cost();
		public List<Prize> pveLotteries = new List<Prize>();
		// the price of doubling a fight's reward
		public Cost doubleReward = new Cost();
		public List<DailyTaskRow> dailyTasks = new List<DailyTaskRow>();
		// the gem offers sold for money (the client's cash list); billing never pays for them
		public List<com.syvanex.shop.CashItem> cashs = new List<com.syvanex.shop.CashItem>();
		// the sum recharged (money, in cents) each VIP level needs, by level
		public List<int> vipRecharge = new List<int>();
		// the first fight's rewards by CsGetFightReward.Task (room, single, rank); the score reward and the top
		// rate it needs
		public List<Prize> fightRewards = new List<Prize>();
		public Prize scoreReward = new Prize();
		public int scoreRate;
	}

	// something held until a time (Unix seconds; 0 for good)
	public class Owned
	{
		public int id;
		public long desttime;
	}

	public class Progress
	{
		public int id;
		public int value;
	}

	// the role's last fight, as the fight's end leaves it: the items it wore and its base reward
	public class LastFight
	{
		public List<int> items = new List<int>();
		public int exp;
		public int money;
		public int bloodgem;
		public bool doubled;
	}

	public class Report
	{
		public int from;
		public int reason;
		public int criminal;
		public string extinfo;
		public int roomid;
	}

	public partial class Item
	{
		// wear left (items with a durability) and when a timed item runs out (Unix seconds; 0 for good)
		public int duration;
		public long desttime;

		// the seed's timed item: the hours it has left from the server's start
		public int hoursLeft
		{
			get { return desttime == 0 ? 0 : (int)((desttime - State.Now) / 3600); }
			set { desttime = State.Now + value * 3600L; }
		}
	}

	public partial class Role
	{
		// the VIP level and the sum recharged (the roulette is open from the first recharge)
		public int vip;
		public int recharged;
		// the gems bought by recharging so far
		public int cashGems;
		public List<Owned> actors = new List<Owned>();
		public List<Owned> cards = new List<Owned>();
		public List<int> vipGifts = new List<int>();
		// the day (days since 1970) the daily counts below belong to; 0 takes the seed's counts as today's
		public int day;
		public int commonFreesUsed;
		public long commonNext;
		public long superNext;
		public int luckyTickets;
		public int exchangeTickets;
		// the advanced plate: the positions that carry a gift, those won
		public List<int> plate = new List<int>();
		public List<int> plateWon = new List<int>();
		public int pveRewardTimes;
		public int pveRefreshTimes;
		// the PvE reward waiting to be taken (the fight's end sets it and the card draws it allows)
		public Prize pveReward;
		public int pveLotteryTimes;
		public LastFight lastFight;
		public List<Progress> dailyTasks = new List<Progress>();
		// the first fights' rewards: 0 not yet, 1 to take, 2 taken
		public int roomTask;
		public int robotTask;
		public int rangeTask;
		public int rankScore;
		public int rangeScore;
		public int robotScore;
		public int topRate;
		public bool scoreRewarded;
		public int freshman;
		public int freshmanResult;
		public int shares;
	}

	// a recharge order: the role, the cash item, and whether it was paid (only a test pays one)
	public class Order
	{
		public long id;
		public int roleid;
		public int cashitemid;
		public bool paid;
	}

	public partial class State
	{
		public Shop shop = new Shop();
		// the roulette: its cash pool (gems), the last big prize and the prizes told to everyone
		public long cashpool;
		public LotteryHistoryInfo bigPrize;
		public List<LotteryHistoryInfo> winners = new List<LotteryHistoryInfo>();
		public List<Report> reports = new List<Report>();
		public List<Order> orders = new List<Order>();

		public static long Now
		{
			get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
		}
	}
}
