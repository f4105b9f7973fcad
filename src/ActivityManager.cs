using System;
using System.Collections.Generic;
using com.syvanex.data;
using com.syvanex.shop;
using com.syvanex.user;

/// <summary>
/// The lobby's activities as the server keeps them: the draws (gacha) with their free draws, the
/// gem roulette and its advanced plate, the week and month cards, the VIP gifts and the daily
/// tasks (requests and replies in ActivityManager.Requests.cs: each reply updates the state here and raises
/// the event its screens listen to). Also formats the times left that these screens show.
/// </summary>
public static partial class ActivityManager
{
	public static void Initialize()
	{
		GachaRequesting = false;
		GachaAgaining = false;
		GachaCommonFrees = GachaCommonTotal = 0;
		commonNextFree = superNextFree = 0;
		Rolling = AdvanceRolling = false;
		cashpool = 0;
		luckyTickets = exchangeTickets = 0;
		advancedGifts.Clear();
		finishedGifts.Clear();
		GiftPos = 0;
		ContainsGift = false;
		cards.Clear();
		vipGifts.Clear();
		dailyTasks.Clear();
	}

	#region gacha

	public static event Action<IList<int>> GachaPrize;
	public static event Action GachaFreeCommonChanged;
	public static event Action GachaFreeSuperChanged;

	public static GachaType GachaTypeing;
	/// <summary>Set from a draw's request until its prizes have been shown.</summary>
	public static bool GachaRequesting;
	/// <summary>The draw was asked again from the prize dialog.</summary>
	public static bool GachaAgaining;
	/// <summary>The last draw's prizes (gacha ids), for the prize dialog.</summary>
	public static IList<int> GachaPrizes;

	public static int GachaCommonFrees;
	public static int GachaCommonTotal;
	static long commonNextFree, superNextFree;

	/// <summary>Seconds until the next free common draw.</summary>
	public static int GachaCommonRemain
	{
		get { return Math.Max(0, GetLeftTime(commonNextFree)); }
	}

	/// <summary>Seconds until the next free super draw.</summary>
	public static int GachaSuperRemain
	{
		get { return Math.Max(0, GetLeftTime(superNextFree)); }
	}

	public static bool HasFreeGacha
	{
		get { return (GachaCommonFrees > 0 && GachaCommonRemain < 1) || GachaSuperRemain < 1; }
	}

	/// <summary>The draw's prizes have been shown: a level-up held back meanwhile shows now.</summary>
	public static void CompleteGacha()
	{
		GachaRequesting = false;
		GachaAgaining = false;
		if (UserManager.LevelUpInGacha)
		{
			UserManager.CheckLevelUp();
		}
	}

	public static void Response(ScGachaResult result)
	{
		GachaPrizes = result.gachas;
		if (GachaPrize != null) GachaPrize(result.gachas);
	}

	#endregion

	#region roulette

	public static event Action LotteryDone;
	public static event Action LotteryInfo;
	public static event Action<int> LuckTicket;
	public static event Action<int> ExchangeTicket;
	public static event Action AdvancedGifts;
	public static event Action FinishedGift;

	public static bool Rolling;
	public static bool AdvanceRolling;

	public static long cashpool;
	public static int luckyTickets;
	public static int exchangeTickets;
	/// <summary>The advanced plate's gifts, and those already won from it.</summary>
	public static readonly List<int> advancedGifts = new List<int>();
	public static readonly List<int> finishedGifts = new List<int>();
	/// <summary>Where on the advanced plate the last gift was.</summary>
	public static int GiftPos;
	/// <summary>A won gift still lies on the plate (the refresh is free).</summary>
	public static bool ContainsGift;

	static void SetTickets(int lucky, int exchange)
	{
		luckyTickets = lucky;
		exchangeTickets = exchange;
		if (LuckTicket != null) LuckTicket(lucky);
		if (ExchangeTicket != null) ExchangeTicket(exchange);
	}

	static void SetPlate(List<int> advanced, List<int> finished, int containsgift)
	{
		advancedGifts.Clear();
		advancedGifts.AddRange(advanced);
		finishedGifts.Clear();
		finishedGifts.AddRange(finished);
		ContainsGift = containsgift != 0;
	}

	#endregion

	#region cards

	public static event Action<int> CardObtain;

	/// <summary>When each card the player bought runs out (server seconds), by card id.</summary>
	static readonly Dictionary<int, long> cards = new Dictionary<int, long>();

	static int LeftCardTime(CardType type)
	{
		long desttime;
		return cards.TryGetValue((int)type, out desttime) ? Math.Max(0, GetLeftTime(desttime)) : 0;
	}

	public static int leftMonthCardTime()
	{
		return LeftCardTime(CardType.CARD_TYPE_1);
	}

	public static int leftWeekCardATime()
	{
		return LeftCardTime(CardType.CARD_TYPE_2);
	}

	public static int leftWeekCardBTime()
	{
		return LeftCardTime(CardType.CARD_TYPE_3);
	}

	public static string GetCardIcon(int cardId)
	{
		return cardId < 0 ? "Icon_Card_None" : "Icon_Card" + cardId;
	}

	#endregion

	#region VIP gifts

	public static event Action<int> VipGiftObtain;

	static readonly HashSet<int> vipGifts = new HashSet<int>();

	public static bool HasVipGift(VIPGift gift)
	{
		return vipGifts.Contains(gift.id);
	}

	/// <summary>A gift of the player's VIP level or below, not bought yet.</summary>
	public static bool CanBuyVipGift(VIPGift gift)
	{
		return RechargeData.vipLevelCurrent >= gift.vipLevel && !HasVipGift(gift);
	}

	#endregion

	#region daily tasks

	public static event Action<int> DailyTaskAdvance;

	/// <summary>Progress by task: below 0 claimed, from the task's times on ready to claim.</summary>
	static readonly Dictionary<int, int> dailyTasks = new Dictionary<int, int>();

	public static int GetDailyTaskProgress(int taskid)
	{
		int progress;
		return dailyTasks.TryGetValue(taskid, out progress) ? progress : 0;
	}

	public static bool IsDailyTaskAvail
	{
		get
		{
			foreach (DailyTask task in GameData.instance.DailyTasks)
			{
				if (GetDailyTaskProgress(task.id) >= task.times) return true;
			}
			return false;
		}
	}

	#endregion

	#region times

	/// <summary>Seconds from now to a server time (negative once past).</summary>
	public static int GetLeftTime(long desttime)
	{
		return (int)(CalendarUtil.timeToServer(desttime) - DateTime.Now).TotalSeconds;
	}

	/// <summary>Seconds as "mm:ss" or "h:mm:ss".</summary>
	public static string FormatShortTime(int seconds)
	{
		return CalendarUtil.timeToString(seconds);
	}

	/// <summary>Seconds as days and hours, hours and minutes, or minutes and seconds.</summary>
	public static string FormatRemaineTime(int seconds)
	{
		if (seconds < 0) seconds = 0;
		int d = seconds / 86400, h = seconds / 3600 % 24, m = seconds / 60 % 60, s = seconds % 60;
		if (d > 0) return string.Format("{0}d {1}h", d, h);
		if (h > 0) return string.Format("{0}h {1}m", h, m);
		return string.Format("{0}m {1}s", m, s);
	}

	/// <summary>The time left until a server time.</summary>
	public static string FormatLeftTime(long desttime)
	{
		return FormatRemaineTime(GetLeftTime(desttime));
	}

	#endregion
}
