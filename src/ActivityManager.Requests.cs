/*
 * Sends the activity requests to GsServer: gacha draws, gem lottery rolls and plate moves, card
 * and VIP gift purchases, and daily task rewards. It then folds each server reply into shared
 * static state. Request methods only send. The matching Response overload later replaces the
 * lists, dictionaries and flags, then raises its change event if anyone listens. Rolling is set
 * just before a lottery roll is sent and cleared by that roll's reply, so screens can tell a roll
 * is pending.
 */
using System.Collections.Generic;
using com.syvanex.data;
using com.syvanex.shop;

/// <summary>
/// The activities' requests to the game server and the replies that update them.
/// </summary>
public static partial class ActivityManager
{
	/// <summary>The last big prize and who won it.</summary>
	public static LotteryHistoryInfo gemlottery;
	/// <summary>
	/// Replaced whole by each lottery info reply, never appended to.
	/// </summary>
	public static readonly List<LotteryHistoryInfo> historys = new List<LotteryHistoryInfo>();
	/// <summary>The player's results still to be shown by the plate, in order.</summary>
	public static readonly List<LotteryHistoryInfo> mylotterys = new List<LotteryHistoryInfo>();

	public static void HonorGacha(int times, bool again)
	{
		Gacha(GachaType.Low, times, again);
	}

	public static void GemGacha(int times, bool again)
	{
		Gacha(GachaType.Mid, times, again);
	}

	public static void BigGacha(int times, bool again)
	{
		Gacha(GachaType.High, times, again);
	}

	/// <summary>
	/// Records the draw kind and whether it is a repeat before sending, so that state is in place
	/// when the reply arrives; the enum's number travels as the request's kind.
	/// </summary>
	static void Gacha(GachaType type, int times, bool again)
	{
		GachaTypeing = type;
		GachaRequesting = true;
		GachaAgaining = again;
		GsServer.Instance.Send(new CsGacha((int)type, times));
	}

	/// <summary>Asks for the big draw's prizes and the free draws.</summary>
	public static void RequestBigGach()
	{
		GsServer.Instance.Send(new CsGachaInfo());
	}

	public static void Response(ScGachaFreeInfo info)
	{
		// Compares before overwriting so each event fires only when its own fields changed; an
		// identical repeat reply raises neither event.
		bool common = GachaCommonFrees != info.commonfrees || commonNextFree != info.commonnext || GachaCommonTotal != info.commontotal;
		bool super = superNextFree != info.supernext;
		GachaCommonFrees = info.commonfrees;
		GachaCommonTotal = info.commontotal;
		commonNextFree = info.commonnext;
		superNextFree = info.supernext;
		GameData.TopMonthGachaId = info.topmonth;
		GameData.TopDailyGachaId = info.topdaily;
		if (common && GachaFreeCommonChanged != null) GachaFreeCommonChanged();
		if (super && GachaFreeSuperChanged != null) GachaFreeSuperChanged();
	}

	public static void GoGemLotteryInfo(RoulettePlate.Type type)
	{
		GsServer.Instance.Send(new CsGemLotteryInfo((int)type));
	}

	public static void GoGemLottery(int times, int type)
	{
		Rolling = true;
		GsServer.Instance.Send(new CsGemLottery(times, type));
	}

	public static void NextAdvance()
	{
		GsServer.Instance.Send(new CsGemLotteryAdvance());
	}

	/// <summary>Deals the advanced plate anew; pay is the player's own refresh.</summary>
	public static void RefreshPlate(bool pay)
	{
		GsServer.Instance.Send(new CsGemLotteryRefresh(pay ? 1 : 0));
	}

	/// <summary>
	/// A full refresh: it replaces the pool, last big prize, history, tickets and plate, then
	/// raises both the info and the plate events.
	/// </summary>
	public static void Response(ScGemLotteryInfo info)
	{
		cashpool = info.cashpool;
		gemlottery = info.gemlottery;
		historys.Clear();
		historys.AddRange(info.historys);
		SetTickets(info.luckytickets, info.exchangetickets);
		SetPlate(info.advancedgifts, info.finishedgifts, info.containsgift);
		if (LotteryInfo != null) LotteryInfo();
		if (AdvancedGifts != null) AdvancedGifts();
	}

	/// <summary>
	/// Ends the pending roll and replaces mylotterys with this roll's results, dropping any results
	/// from the previous roll that were not yet shown.
	/// </summary>
	public static void Response(ScGemLottery lottery)
	{
		Rolling = false;
		cashpool = lottery.cashpool;
		mylotterys.Clear();
		mylotterys.AddRange(lottery.results);
		SetTickets(lottery.luckytickets, lottery.exchangetickets);
		if (LotteryDone != null) LotteryDone();
	}

	/// <summary>
	/// An advanced-plate step yields one result; GiftPos records where it landed, and the plate is
	/// then reset from the reply before listeners run.
	/// </summary>
	public static void Response(ScGemLotteryAdvance advance)
	{
		AdvanceRolling = false;
		mylotterys.Clear();
		mylotterys.Add(advance.result);
		GiftPos = advance.pos;
		SetPlate(advance.advancedgifts, advance.finishedgifts, advance.containsgift);
		if (FinishedGift != null) FinishedGift();
	}

	public static void Response(ScGemLotteryPlate plate)
	{
		SetPlate(plate.advancedgifts, plate.finishedgifts, plate.containsgift);
		if (AdvancedGifts != null) AdvancedGifts();
	}

	public static void GoBuyCard(Card card)
	{
		GsServer.Instance.Send(new CsBuyCard(card.id));
	}

	/// <summary>
	/// Rebuilds the card table from scratch, keeping each card's long value exactly as the server
	/// sent it.
	/// </summary>
	public static void Response(ScCardInfo info)
	{
		cards.Clear();
		foreach (KeyValuePair<int, long> pair in info.cards) cards[pair.Key] = pair.Value;
	}

	public static void Response(ScBuyCard buy)
	{
		// A nonzero result means the purchase did not go through, so state and listeners are left
		// untouched.
		if (buy.result != 0) return;
		cards[buy.cardid] = buy.desttime;
		if (CardObtain != null) CardObtain(buy.cardid);
	}

	public static void BuyVipGift(int giftid)
	{
		GsServer.Instance.Send(new CsBuyVipGift(giftid));
	}

	public static void Response(ScVipGiftInfo info)
	{
		vipGifts.Clear();
		// The bought set is replaced by this reply, not merged with earlier ones.
		vipGifts.UnionWith(info.bought);
	}

	public static void Response(ScBuyVipGift buy)
	{
		if (buy.result != 0) return;
		vipGifts.Add(buy.giftid);
		if (VipGiftObtain != null) VipGiftObtain(buy.giftid);
	}

	public static void RequestDailyTaskReward(int taskid)
	{
		GsServer.Instance.Send(new CsDailyTaskReward(taskid));
	}

	public static void Response(ScDailyTaskInfo info)
	{
		dailyTasks.Clear();
		foreach (KeyValuePair<int, int> pair in info.progress) dailyTasks[pair.Key] = pair.Value;
	}

	/// <summary>
	/// Overwrites one task's progress; other tasks keep their values.
	/// </summary>
	public static void Response(ScDailyTaskAdvance advance)
	{
		dailyTasks[advance.taskid] = advance.progress;
		if (DailyTaskAdvance != null) DailyTaskAdvance(advance.taskid);
	}
}
