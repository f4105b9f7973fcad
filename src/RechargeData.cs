using System;
using System.Collections.Generic;
using com.syvanex.data;
using com.syvanex.shop;

/// <summary>
/// The player's recharge state: first recharge, the double offers used, the VIP level reached by
/// the recharged total, the gems recharged so far and the shop's discount. The server's syncs
/// land here and raise the matching event.
/// </summary>
public static class RechargeData
{
	public static event Action VipCashChanged;
	public static event Action OnCashGemFetched;
	public static event Action DiscountChanged;

	public static int firstRecharge;
	public static readonly List<int> recharged = new List<int>();
	public static int accumulateValue;
	public static int vipLevelCurrent = -1;
	public static int vipLevelPrevious = -1;
	/// <summary>Gems bought by recharging so far; -1 until the server has told.</summary>
	public static int cashgemall = -1;

	static int discountStatus = 2;

	/// <summary>1 while the shop's discount is on (half price cap), 2 otherwise.</summary>
	public static int DiscountStatus
	{
		get { return discountStatus; }
		set
		{
			if (discountStatus == value) return;
			discountStatus = value;
			if (DiscountChanged != null) DiscountChanged();
		}
	}

	/// <summary>The next VIP level, or the current one at the top.</summary>
	public static int vipLevelNext
	{
		get { return GameData.instance.GetVip(vipLevelCurrent + 1) != null ? vipLevelCurrent + 1 : vipLevelCurrent; }
	}

	/// <summary>
	/// The recharged total and VIP level. A higher level than before (after the first sync) shows
	/// the VIP level-up dialog.
	/// </summary>
	public static void Response(ScVipInfo info)
	{
		bool levelUp = vipLevelCurrent >= 0 && info.viplevel > vipLevelCurrent;
		accumulateValue = info.accumulate;
		vipLevelPrevious = vipLevelCurrent;
		vipLevelCurrent = info.viplevel;
		if (VipCashChanged != null) VipCashChanged();
		if (levelUp) DialogMgr.queueDialog("VipLevelUp", false);
	}

	public static void Response(ScCashGemAll info)
	{
		cashgemall = info.cashgemall;
		if (OnCashGemFetched != null) OnCashGemFetched();
	}

	public static void Response(ScShopDiscountStatus status)
	{
		DiscountStatus = status.status;
	}
}
