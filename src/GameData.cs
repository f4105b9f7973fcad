/*
 * Turns the Config tables into id-keyed dictionaries and kept lists once, in the constructor that
 * InitInstance runs. Lookups, grade and tier maths, random picks and icon paths are then answered
 * from them. ById indexes a row list by a chosen key, and Find returns null for any missing key,
 * so the Find-based getters return null rather than throw on unknown ids. Some derived data is
 * built at the same time: the distinct actor parts, initial props grouped by group, the tier list
 * sorted by score, and the named price rows.
 */
using System;
using System.Collections.Generic;
using com.syvanex.data;

/// <summary>
/// Lookups over the tables in Config, built once by InitInstance after the Configs asset is read.
/// </summary>
public partial class GameData
{
	public static GameData instance;

	public static int dailyType;
	/// <summary>
	/// Written by the gacha free-info reply in ActivityManager.
	/// </summary>
	public static int TopMonthGachaId;
	public static int TopDailyGachaId;
	/// <summary>
	/// Indexed by the PVE grade: grade 0, below the first mark, is Grade_D, and grade 4 is Grade_S.
	/// </summary>
	public static readonly string[] GradeIcons = { "Grade_D", "Grade_C", "Grade_B", "Grade_A", "Grade_S" };

	/// <summary>
	/// Format pattern that every icon path here fills with its name.
	/// </summary>
	private const string IconPath = "UI/Images/Icon/{0}";

	public Dictionary<int, Item> items;
	public Dictionary<int, Gun> guns;
	public Dictionary<int, Ammo> ammos;
	public Dictionary<int, Armor> armors;
	public Dictionary<int, Grenade> grenades;
	public Dictionary<int, Launcher> launchers;
	public Dictionary<int, Melee> melees;
	public Dictionary<int, Sight> sights;
	public Dictionary<int, Subjoin> subjoins;
	public Dictionary<int, Prop> props;
	public Dictionary<int, Price> prices;
	public Dictionary<int, Shop> shopItems;
	public Dictionary<int, Card> cards;
	public Dictionary<int, VIP> vips;
	public Dictionary<int, VIPGift> vipGifts;
	public Dictionary<int, QuickGame> quickGames;
	public Dictionary<int, PresentItem> presentItems;
	public Dictionary<int, GemGacha> gachas;
	public Dictionary<int, GemLottery> gemLotteries;
	public Dictionary<int, LotteryPrice> lotteryPrices;
	public Dictionary<int, LotteryReward> lotteryRewards;
	public Dictionary<int, LotteryExchange> lotteryExchanges;
	public Dictionary<int, ClanRank> clanRanks;
	public Dictionary<int, Gift> gifts;
	public Dictionary<int, Fusion> fusions;
	public Dictionary<int, EquipGroup> equipGroups;
	public Dictionary<int, SightOffset> offsets;
	public Dictionary<int, BioProperty> bioProperties;
	public Dictionary<int, BioSkill> bioSkills;
	public Dictionary<int, ChallengeMode> challengeModes;
	public Dictionary<int, ChallengeMonster> challengeMonsters;
	public Dictionary<int, ChallengeScore> challengeScores;
	public Dictionary<int, InitialProp> initialProps;
	/// <summary>
	/// Each group's props stay in table order.
	/// </summary>
	public Dictionary<int, LinkedList<InitialProp>> initialPropGroups;
	public Dictionary<int, SeekProp> seekProps;
	public List<SeekWeaponGroup> seekWeaponGroups;
	/// <summary>
	/// Sorted ascending by score in the constructor, which GetTierByScore relies on.
	/// </summary>
	public List<Tier> tiers;
	public List<DailyTask> DailyTasks;
	public List<VIPGift> VipGifts;
	public List<Billboard> LstBillboard;
	public List<LoginReward> loginReward;
	public List<LocLocalNotifi> notifications;
	public List<string> ActorParts;
	public List<Tip> tips;
	public List<Notice> notices;
	public List<RoleName> roleNames;

	public Price PVEPriceAward;
	public Price PVEPriceLottery;
	public Price GachaPriceCommon;
	public Price GachaPriceAdvance;
	public Price GachaPriceCommon10;
	public Price GachaPriceAdvance10;
	public Price GachaPriceBig1;
	public Price GachaPriceBig10;

	/// <summary>
	/// One generator shared by the random name and tip picks.
	/// </summary>
	private System.Random random = new System.Random();

	public static void InitInstance()
	{
		instance = new GameData();
	}

	/// <summary>
	/// A null row list yields an empty dictionary; when two rows share a key, the later row wins.
	/// </summary>
	private static Dictionary<int, T> ById<T>(List<T> rows, Func<T, int> key)
	{
		var dict = new Dictionary<int, T>();
		if (rows != null) {
			foreach (T row in rows) {
				dict[key(row)] = row;
			}
		}
		return dict;
	}

	/// <summary>
	/// Gives null for an id not in dict, without throwing.
	/// </summary>
	private static V Find<V>(Dictionary<int, V> dict, int id) where V : class
	{
		V v;
		return dict.TryGetValue(id, out v) ? v : null;
	}

	public GameData()
	{
		items = ById(Config.getCfgData<ItemMgr>().Item, r => r.id);
		guns = ById(Config.getCfgData<GunMgr>().Gun, r => r.id);
		ammos = ById(Config.getCfgData<AmmoMgr>().Ammo, r => r.id);
		armors = ById(Config.getCfgData<ArmorMgr>().Armor, r => r.id);
		grenades = ById(Config.getCfgData<GrenadeMgr>().Grenade, r => r.id);
		launchers = ById(Config.getCfgData<LauncherMgr>().Launcher, r => r.id);
		melees = ById(Config.getCfgData<MeleeMgr>().Melee, r => r.id);
		sights = ById(Config.getCfgData<SightMgr>().Sight, r => r.id);
		subjoins = ById(Config.getCfgData<SubjoinMgr>().Subjoin, r => r.id);
		props = ById(Config.getCfgData<PropMgr>().Prop, r => r.id);
		prices = ById(Config.getCfgData<PriceMgr>().Price, r => r.id);
		shopItems = ById(Config.getCfgData<ShopMgr>().Shop, r => r.id);
		cards = ById(Config.getCfgData<CardMgr>().Card, r => r.id);
		// VIP rows are keyed by level, not id, and the same goes for clan ranks below.
		vips = ById(Config.getCfgData<VIPMgr>().VIP, r => r.level);
		// The VIP gift rows are kept in table order as well as indexed by id.
		VipGifts = Config.getCfgData<VIPGiftMgr>().VIPGift;
		vipGifts = ById(VipGifts, r => r.id);
		quickGames = ById(Config.getCfgData<QuickGameMgr>().QuickGame, r => r.id);
		presentItems = ById(Config.getCfgData<PresentItemMgr>().PresentItem, r => r.id);
		gachas = ById(Config.getCfgData<GemGachaMgr>().GemGacha, r => r.id);
		gemLotteries = ById(Config.getCfgData<GemLotteryMgr>().GemLottery, r => r.id);
		lotteryPrices = ById(Config.getCfgData<LotteryPriceMgr>().LotteryPrice, r => r.id);
		lotteryRewards = ById(Config.getCfgData<LotteryRewardMgr>().LotteryReward, r => r.id);
		lotteryExchanges = ById(Config.getCfgData<LotteryExchangeMgr>().LotteryExchange, r => r.id);
		clanRanks = ById(Config.getCfgData<ClanRankMgr>().ClanRank, r => r.level);
		gifts = ById(Config.getCfgData<GiftMgr>().Gift, r => r.id);
		fusions = ById(Config.getCfgData<FusionMgr>().Fusion, r => r.id);
		equipGroups = ById(Config.getCfgData<EquipGroupMgr>().EquipGroup, r => r.id);
		offsets = ById(Config.getCfgData<SightOffsetMgr>().SightOffset, r => r.id);
		bioProperties = ById(Config.getCfgData<BioPropertyMgr>().BioProperty, r => r.id);
		bioSkills = ById(Config.getCfgData<BioSkillMgr>().BioSkill, r => r.id);
		challengeModes = ById(Config.getCfgData<ChallengeModeMgr>().ChallengeMode, r => r.id);
		challengeMonsters = ById(Config.getCfgData<ChallengeMonsterMgr>().ChallengeMonster, r => r.id);
		challengeScores = ById(Config.getCfgData<ChallengeScoreMgr>().ChallengeScore, r => r.id);
		seekProps = ById(Config.getCfgData<SeekPropMgr>().SeekProp, r => r.id);
		seekWeaponGroups = Config.getCfgData<SeekWeaponGroupMgr>().SeekWeaponGroup;
		tiers = Config.getCfgData<TierMgr>().Tier;
		// Ascending score order means GetTierByScore's scan ends on the highest tier reached.
		tiers.Sort((a, b) => a.score.CompareTo(b.score));
		DailyTasks = Config.getCfgData<DailyTaskMgr>().DailyTask;
		LstBillboard = Config.getCfgData<BillboardMgr>().Billboard;
		loginReward = Config.getCfgData<LoginRewardMgr>().LoginReward;
		notifications = Config.getCfgData<LocLocalNotifiMgr>().LocLocalNotifi;
		tips = Config.getCfgData<TipMgr>().Tip;
		notices = Config.getCfgData<NoticeMgr>().Notice;
		roleNames = Config.getCfgData<RoleNameMgr>().RoleName;
		ActorParts = new List<string>();
		// Collects each distinct non-empty actorPart once.
		foreach (Subjoin subjoin in subjoins.Values) {
			if (!string.IsNullOrEmpty(subjoin.actorPart) && !ActorParts.Contains(subjoin.actorPart)) {
				ActorParts.Add(subjoin.actorPart);
			}
		}

		var initials = Config.getCfgData<InitialPropMgr>().InitialProp;
		initialProps = ById(initials, r => r.Id);
		initialPropGroups = new Dictionary<int, LinkedList<InitialProp>>();
		// A group's list is created the first time its number appears, and later props of that
		// group are appended in table order.
		foreach (InitialProp prop in initials) {
			LinkedList<InitialProp> group;
			if (!initialPropGroups.TryGetValue(prop.group, out group)) {
				group = new LinkedList<InitialProp>();
				initialPropGroups[prop.group] = group;
			}
			group.AddLast(prop);
		}

		// Resolved once here; a missing price row leaves its field null.
		PVEPriceAward = getPrice(PriceId.PVEAward);
		PVEPriceLottery = getPrice(PriceId.PVELottery);
		GachaPriceCommon = getPrice(PriceId.GachaCommon);
		GachaPriceAdvance = getPrice(PriceId.GachaAdvance);
		GachaPriceCommon10 = getPrice(PriceId.GachaCommon10);
		GachaPriceAdvance10 = getPrice(PriceId.GachaAdvance10);
		GachaPriceBig1 = getPrice(PriceId.GachaBig1);
		GachaPriceBig10 = getPrice(PriceId.GachaBig10);
	}

	/// <summary>
	/// Price rows that the code reaches by name rather than by a number at the call.
	/// </summary>
	private static class PriceId
	{
		public const int PVEAward = 30;
		public const int PVELottery = 31;
		public const int GachaCommon = 40;
		public const int GachaAdvance = 41;
		public const int GachaCommon10 = 42;
		public const int GachaAdvance10 = 43;
		public const int GachaBig1 = 44;
		public const int GachaBig10 = 45;
	}

	public Item getItem(int id) { return Find(items, id); }
	public Gun GetGun(int id) { return Find(guns, id); }
	public Ammo GetAmmo(int id) { return Find(ammos, id); }
	public Armor GetArmor(int id) { return Find(armors, id); }
	public Grenade GetGrenade(int id) { return Find(grenades, id); }
	public Launcher GetLauncher(int id) { return Find(launchers, id); }
	public Melee GetMelee(int id) { return Find(melees, id); }
	public Sight GetSight(int id) { return Find(sights, id); }
	public Subjoin GetSubjoin(int id) { return Find(subjoins, id); }
	public Prop GetProp(int id) { return Find(props, id); }
	public Price getPrice(int id) { return Find(prices, id); }
	public Shop getShop(int id) { return Find(shopItems, id); }
	public Card GetCard(int id) { return Find(cards, id); }
	public VIP GetVip(int level) { return Find(vips, level); }
	public VIPGift GetVipGift(int id) { return Find(vipGifts, id); }
	public QuickGame GetQuickGame(int id) { return Find(quickGames, id); }
	public PresentItem GetPresentItem(int id) { return Find(presentItems, id); }
	public GemGacha GetGacha(int id) { return Find(gachas, id); }
	public GemLottery GetGemLottery(int id) { return Find(gemLotteries, id); }
	public LotteryPrice GetLotteryPrice(int times) { return Find(lotteryPrices, times); }
	public LotteryReward GetLotteryReward(int id) { return Find(lotteryRewards, id); }
	public ClanRank GetClanRank(int level) { return Find(clanRanks, level); }
	public Gift GetGift(int id) { return Find(gifts, id); }
	public EquipGroup getEquipGroup(int id) { return Find(equipGroups, id); }
	public SightOffset GetOffset(int prototype) { return Find(offsets, prototype); }
	public BioProperty GetBioProperty(int id) { return Find(bioProperties, id); }
	public BioSkill GetBioSkill(int id) { return Find(bioSkills, id); }
	public ChallengeMode GetChallengeMode(int levelId) { return Find(challengeModes, levelId); }
	public ChallengeMonster GetChallengeMonster(int id) { return Find(challengeMonsters, id); }
	public ChallengeScore GetChallengeScore(int id) { return Find(challengeScores, id); }
	public InitialProp GetInitialProp(int id) { return Find(initialProps, id); }
	public SeekProp GetSeekProp(int id) { return Find(seekProps, id); }

	public int InitialPropGroup
	{
		// The number of distinct groups, not a group number.
		get { return initialPropGroups.Count; }
	}

	public LinkedList<InitialProp> GetInitProps(int group)
	{
		return Find(initialPropGroups, group);
	}

	public int SeekWeaponGroupCount
	{
		get { return seekWeaponGroups.Count; }
	}

	/// <summary>
	/// The id of the first weapon group.
	/// </summary>
	public int SeekFirstWeaponGroup
	{
		// The first row in table order.
		get { return seekWeaponGroups[0].id; }
	}

	public SeekWeaponGroup GetSeekWeaponByIndex(int index)
	{
		// Indexes the list in table order; an index out of range throws.
		return seekWeaponGroups[index];
	}

	/// <summary>
	/// The highest tier whose score the given score has reached; the lowest tier below that.
	/// </summary>
	public Tier GetTierByScore(int score)
	{
		// Starts from the lowest tier so that a score below every mark still gets one. With marks
		// 0, 100 and 300, a score of 150 gives the 100 tier.
		Tier found = tiers[0];
		foreach (Tier tier in tiers) {
			if (score >= tier.score) {
				found = tier;
			}
		}
		return found;
	}

	public int GetTierScore(int id)
	{
		foreach (Tier tier in tiers) {
			if (tier.id == id) {
				return tier.score;
			}
		}
		// Gives 0 for an unknown tier id.
		return 0;
	}

	public bool IsTimeItem(int id)
	{
		Item item = getItem(id);
		// A timed item has a positive maxTime; a missing item counts as untimed.
		return item != null && item.maxTime > 0;
	}

	/// <summary>
	/// Where an item can be bought: the first card, lottery, exchange or shop row that gives it.
	/// </summary>
	public GemLottery GetItemLottery(int itemid)
	{
		// Linear scan over the lottery rows; gives null when no row gives the item.
		foreach (GemLottery lottery in gemLotteries.Values) {
			if (lottery.item == itemid) {
				return lottery;
			}
		}
		return null;
	}

	public LotteryExchange GetItemExchange(int itemid)
	{
		foreach (LotteryExchange exchange in lotteryExchanges.Values) {
			if (exchange.itemId == itemid) {
				return exchange;
			}
		}
		return null;
	}

	public Shop GetItemShop(int itemid)
	{
		foreach (Shop shop in shopItems.Values) {
			if (shop.itemId == itemid) {
				return shop;
			}
		}
		return null;
	}

	public int GetShopGroup(Shop shop)
	{
		return shop.group;
	}

	public int GetPVEGrade(ChallengeMode mode, int score)
	{
		// Counts the marks reached: with marks 100, 200 and 400, a score of 250 gives grade 2 and
		// a score of 50 gives 0.
		int grade = 0;
		for (int i = 0; i < mode.gradeScore.Length; i++) {
			if (score >= mode.gradeScore[i]) {
				grade = i + 1;
			}
		}
		return grade;
	}

	/// <summary>
	/// The slider value of a score: linear between the marks of the grades it lies between.
	/// </summary>
	public float GetPVEProg(ChallengeMode mode, int score)
	{
		int grade = GetPVEGrade(mode, score);
		// Below the first mark, the lower end of the range is score 0.
		float low = grade == 0 ? 0 : mode.gradeScore[grade - 1];
		// gradeProg holds percents and has one more entry than gradeScore, one per grade from 0
		// upward.
		float lowProg = mode.gradeProg[grade];
		// At or past the last mark, the slider holds at that grade's value.
		if (grade >= mode.gradeScore.Length) {
			return lowProg * 0.01f;
		}
		float high = mode.gradeScore[grade];
		float highProg = mode.gradeProg[grade + 1];
		// Marks 100, 200 and 400 with percents 0, 25, 50 and 100: score 250 gives grade 2, so 50 +
		// 50 × 50 / 200 = 62.5, returned as 0.625.
		return (lowProg + (highProg - lowProg) * (score - low) / (high - low)) * 0.01f;
	}

	public string GetPVEGradeIcon(ChallengeMode mode, int score)
	{
		return GradeIcons[GetPVEGrade(mode, score)];
	}

	public string GetPVEGradeIcon(int levelId, int score)
	{
		ChallengeMode mode = GetChallengeMode(levelId);
		// An unknown level gives an empty icon name.
		return mode == null ? string.Empty : GetPVEGradeIcon(mode, score);
	}

	public string GetRadName()
	{
		if (roleNames.Count == 0) {
			return string.Empty;
		}
		// The two halves come from independently drawn rows, so a name can mix two rows.
		string first = roleNames[random.Next(roleNames.Count)].first;
		string second = roleNames[random.Next(roleNames.Count)].second;
		return first + second;
	}

	public string GetTip()
	{
		return tips.Count == 0 ? string.Empty : tips[random.Next(tips.Count)].content;
	}

	public string GetNotice()
	{
		// Always the first notice row, never a random one.
		return notices.Count == 0 ? string.Empty : notices[0].content;
	}

	public string GetIconPath(Item item)
	{
		return string.Format(IconPath, item.spriteName);
	}

	public string GetTierPath(Tier tier)
	{
		return tier == null ? null : string.Format(IconPath, tier.icon);
	}

	public string GetVipPath(VIP vip)
	{
		return GetVipPath(vip.level);
	}

	public string GetVipPath(int level)
	{
		// Level 3 gives UI/Images/Icon/Vip/Vip_3.
		return string.Format(IconPath, "Vip/Vip_" + level);
	}

	public string GetTaskIconPath(DailyTask task)
	{
		return string.Format(IconPath, task.icon);
	}

	public string GetSeekPropPath(int id)
	{
		return GetSeekPropPath(GetSeekProp(id));
	}

	public string GetSeekPropPath(SeekProp prop)
	{
		// A missing prop formats an empty name, leaving only the folder.
		return string.Format(IconPath, prop == null ? string.Empty : prop.icon);
	}

	public static string SeekWeaponGroupPath(SeekWeaponGroup group)
	{
		return string.Format(IconPath, group.icon);
	}

	public static string GetInitialPropPath(string icon)
	{
		return string.Format(IconPath, "PVEProp/" + icon);
	}

	public static string GetPVECardPath(string icon)
	{
		return string.Format(IconPath, "PVECard/" + icon);
	}

	public static string GetPVEMedalPath(string icon)
	{
		return string.Format(IconPath, "PVEMedal/" + icon);
	}

	public static string ItemName(Item item, bool withTime)
	{
		// Uses the item's own maxTime as its time.
		return ItemName(item, item.maxTime, withTime);
	}

	/// <summary>
	/// The item's name, followed by its time in days when asked for and the item is timed.
	/// </summary>
	public static string ItemName(Item item, int time, bool withTime)
	{
		if (!withTime || time <= 0) {
			return item.name;
		}
		// The time is in seconds and is shown in whole days, at least 1: 172800 gives 2, and 3600
		// still gives 1. The day count fills text row ItemTimeText.
		return item.name + TextPool.Get(ItemTimeText, Math.Max(1, time / 86400));
	}

	private const int ItemTimeText = 2001;
}
