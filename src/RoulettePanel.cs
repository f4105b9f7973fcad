/*
 * Runs the gem roulette window. It keeps one of two RoulettePlate children active, the normal or
 * the advanced plate, and prices single and ten-spin draws from GameData. Draw, refresh and info
 * requests go through ActivityManager, and the replies come back as ActivityManager events that
 * OnEnable subscribes and OnDisable drops. The active plate does the spinning and raises
 * RoulettePlate.Completed once its result queue is used up. FixButtons(false) locks input before
 * each request, and input stays locked until OnEnable, OnAdvancedGifts or PlateCompleted calls
 * FixButtons(true). A coroutine asks for lottery info again every ten seconds while the component
 * is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

using com.syvanex.shop;


public class RoulettePanel : Window
{
	/// <summary>
	/// Limit for the winner list. OnLotteryInfo checks the count only after adding, so the list can
	/// hold MaxListCount + 1 entries, that is 21.
	/// </summary>
	private const int MaxListCount = 20;
	
	/// <summary>
	/// Key passed to GameData.getPrice to get the base price of one spin.
	/// </summary>
	private const int Price_Roulette = 9;
	/// <summary>
	/// Lowest UserManager.VipStatus that may open the advanced plate. The check uses &lt;, so a
	/// status of exactly 3 passes.
	/// </summary>
	private const int Advance_Vip = 3;
	
	/// <summary>
	/// Plate type to show on the first open. plateType falls back to it only while roulettePlate is
	/// still null.
	/// </summary>
	public static RoulettePlate.Type PlateType = RoulettePlate.Type.Normal;
	private RoulettePlate.Type plateType { get { return roulettePlate != null ? roulettePlate.type : PlateType; } }
	
	/// <summary>
	/// Price multiplier per plate type; Advanced and any unlisted value give 1. For example, a
	/// Silver plate with a base price of 5 gems costs 50 per spin and 500 for ten.
	/// </summary>
	private int CurrencyMultiple {
		get {
			switch (plateType) {
			case RoulettePlate.Type.Normal: return 1;
			case RoulettePlate.Type.Silver: return 10;
			case RoulettePlate.Type.Golden: return 100;
			default: return 1;
			}
		}
	}
	
	/// <summary>
	/// Reading this has a side effect: when the VIP level is too low it also posts a Callboard
	/// notice with the required level, so callers don't need to show their own message.
	/// </summary>
	public static bool CheckAdvanceVip {
		get {
			if (UserManager.VipStatus < Advance_Vip) {
				Callboard.Show(519, new object[]{Advance_Vip});
				return false;
			}
			return true;
		}
	}

	public UIButton help;                 // 帮助图钮
	public UIButton ernie;                // 单次抽奖
	public UIButton ernieTen;             // 10次抽奖
	public UILabel  gemOneTime;           // 单次消耗寶石数
	public UILabel  gemTenTime;           // 10次消耗寶石数
	public UILabel  gemTotal;             // 累计消耗寶石数
	public UILabel  luckTickets;          // 幸运卷数
	public UISprite currency;             // 寶石
	
	// 获奖列表
	public WinnerListMgr	winnerListMgr;
	/// <summary>
	/// Buffer that is reused and passed to winnerListMgr; OnLotteryInfo clears and refills it on
	/// each info update.
	/// </summary>
	private readonly List<WinnerListData> winnerLists = new List<WinnerListData>();
	public UILabel bigPrizeWinner;		// 大奖获得者
	public UILabel bigPirzeContent;		// 大奖奖品
	
	
	public GameObject plateConstant;
	public RoulettePlate normalPlate;
	public RoulettePlate advancePlate;
	
	public UIButton normalButton;
	public UIButton advanceButton;
	
	public UILabel credits;               // 兑换积分
	public UIButton exchange;
	public UILabel credits2;
	public UIButton exchange2;

	// 进阶兑换
	public UIButton playAdvance;          // 开始进阶兑换
	public UIButton refreshAdvance;       // 刷新进阶奖品
	public UILabel playPrice;             // 进阶兑换
	
	public GameObject refreshPriceObj;    // 进阶刷新费用GameObject
	public GameObject freeObj;            // 进阶刷新免费GameObject
	
	/// <summary>
	/// Attached to playPrice's object in Awake. UpdateAdvancePrice writes the price of the next
	/// advance draw into it.
	/// </summary>
	private CountAnimation priceAnimation;
	
	// 当前正在展示的木盘
	private RoulettePlate roulettePlate;
	
	private UISprite normalfg;
	
	private UISprite advancefg;
	
	private EffectCharger advanceEffect;
	
	/// <summary>
	/// When it is true at render time, RenderTask clears it and opens ExchangeDialog once.
	/// OnDisable also clears it, so the flag never lasts beyond one opening.
	/// </summary>
	public static bool AutoExchanged;
	
	public override void Awake()
	{
		base.Awake();
		
		UIEventListener.Get(help.gameObject).onClick += OnHelp;
		UIEventListener.Get(ernie.gameObject).onClick += OnErnie;
		UIEventListener.Get(ernieTen.gameObject).onClick += OnErnieTen;
		UIEventListener.Get(exchange.gameObject).onClick += OnExchange;
		UIEventListener.Get(exchange2.gameObject).onClick += OnExchange;
		UIEventListener.Get(normalButton.gameObject).onClick += OnNormal;
		UIEventListener.Get(advanceButton.gameObject).onClick += OnAdvance;
		UIEventListener.Get(playAdvance.gameObject).onClick += OnPlayAdvance;
		UIEventListener.Get(refreshAdvance.gameObject).onClick += OnRefreshAdvance;
		
		// Brush tints these foreground sprites to mask the button of the inactive plate. The
		// lookup needs a child named "Foreground" under each button.
		normalfg = normalButton.transform.FindChild("Foreground").GetComponent<UISprite>();
		advancefg = advanceButton.transform.FindChild("Foreground").GetComponent<UISprite>();

		priceAnimation = playPrice.gameObject.AddComponent<CountAnimation>();
		
		// The effect is optional. SwitchPlate attaches it only while the advanced plate is shown.
		advanceEffect = advanceButton.GetComponent<EffectCharger>();
		if (advanceEffect != null)
		{
			advanceEffect.normlized = true;
		}
		
		credits.lineWidth = credits2.lineWidth = 140;
	}
	
	public void OnEnable ()
	{
		// On the first enable, roulettePlate is seeded and SwitchPlate then picks the real plate
		// from PlateType, which sends the info request and prices the spins. Later enables keep
		// the last plate and only refresh its info and prices.
		if (roulettePlate == null)
		{
    		roulettePlate = normalPlate;
			SwitchPlate(PlateType);
		}
		else
		{
		    ActivityManager.GoGemLotteryInfo(plateType);
		    UpdateAccounts();
		}
		
		// UICamera.enableEvents is global, so this restores input that an earlier locked request
		// may have left disabled.
		FixButtons(true);

		ActivityManager.LotteryDone += OnLotteryDone;
		ActivityManager.LotteryInfo += OnLotteryInfo;
		ActivityManager.LuckTicket += OnLuckTicket;
		ActivityManager.ExchangeTicket += OnCredits;
		RoulettePlate.Completed += PlateCompleted;
		ActivityManager.AdvancedGifts += OnAdvancedGifts;
		ActivityManager.FinishedGift += OnFinishedGift;
		
		// The loop in this coroutine ends once enabled turns false.
		StartCoroutine(GoGemLotteryInfo());
		
		// Shows the current credit count right away instead of waiting for the next ExchangeTicket
		// event.
		OnCredits(ActivityManager.exchangeTickets);
		
		// The refresh price is shown only when no gift is pending; a pending gift shows the free
		// marker instead.
		refreshPriceObj.SetActive(!ActivityManager.ContainsGift);
		freeObj.SetActive(ActivityManager.ContainsGift);
	}
	
	protected override IEnumerator RenderTask ()
	{
		Brush(plateType);
		
		RouletteCell[] cells = roulettePlate.machine.cells;
		foreach (RouletteCell cell in cells)
		{
			cell.Refresh();
		}
		
		// One-shot: the flag is cleared before the dialog loads, so a later render doesn't open it
		// again.
		if (AutoExchanged)
		{
			AutoExchanged = false;
			DialogMgr.Load("ExchangeDialog");
		}
		
		return base.RenderTask();
	}
	
	public override void OnDisable()
	{
	    AutoExchanged = false;
	    
		ActivityManager.LotteryDone -= OnLotteryDone;
		ActivityManager.LotteryInfo -= OnLotteryInfo;
		ActivityManager.LuckTicket -= OnLuckTicket;
		ActivityManager.ExchangeTicket -= OnCredits;
		RoulettePlate.Completed -= PlateCompleted;
		ActivityManager.AdvancedGifts -= OnAdvancedGifts;
		ActivityManager.FinishedGift -= OnFinishedGift;
		
		base.OnDisable();
	}
	
	/// <summary>
	/// A result has arrived, so input stays locked while the plate spins; PlateCompleted unlocks it
	/// afterwards.
	/// </summary>
	private void OnLotteryDone ()
	{
		FixButtons(false);
	}
	
	private void OnLotteryInfo ()
	{
	    LotteryHistoryInfo gemlottery = ActivityManager.gemlottery;
	    if (gemlottery != null)
	    {
	        bigPrizeWinner.text = gemlottery.rolename;
	        bigPirzeContent.text = WinnerInfo.From(gemlottery.id, gemlottery.value, false, false);
	    }
	    else
	    {
	        bigPrizeWinner.text = bigPirzeContent.text = string.Empty;
	    }
	    
		var historys = ActivityManager.historys;
		// StartCoroutine cannot run on an inactive object, so the list is rebuilt only while the
		// window is shown.
		if (gameObject.activeInHierarchy)
		{
			winnerLists.Clear();
			
			// Walks historys from the last index back to the first, so the last stored entry is
			// listed first. Entries whose WinnerInfo.From text is empty are skipped and don't
			// count toward the limit.
			for (int i = historys.Count - 1; i >= 0; --i )
			{
				string reward = WinnerInfo.From(historys[i].id, historys[i].value, false, false);
				if (string.IsNullOrEmpty(reward))
				{
					continue;
				}
				winnerLists.Add(new WinnerListData(historys[i].rolename, reward));
				if (winnerLists.Count > MaxListCount)
				{
					break;
				}
			}
			winnerListMgr.SetDataSouce(winnerLists);
			StartCoroutine(winnerListMgr.RenderTask());
		}
	}
	
	private void OnLuckTicket (int tickets)
	{
		UpdateAccounts();
	}
	
	/// <summary>
	/// Both spin prices are recomputed from the multiplier. The icon is reset to gems first and
	/// switched to the ticket icon only on the normal plate with tickets left, because Ernie spends
	/// tickets only there.
	/// </summary>
	private void UpdateAccounts()
	{
		int multiple = CurrencyMultiple;
		var price = GameData.instance.getPrice(Price_Roulette);
		int oncePrice = multiple * price.gem;
		gemOneTime.text  = oncePrice.ToString(CultureInfo.InvariantCulture);
		gemTenTime.text = (oncePrice * 10).ToString(CultureInfo.InvariantCulture);
		
		currency.spriteName = "Icon_Bluegem";
		
		UpdateAdvancePrice(false);
		
		int lTickets = ActivityManager.luckyTickets;
		if (plateType == RoulettePlate.Type.Normal && lTickets > 0)
		{
			// Shows "1/N" with N as the number of tickets held; for example, 4 tickets show as
			// 1/4.
			luckTickets.text = string.Format("{0}/{1}", 1, lTickets);
			currency.spriteName = "Icon_Ticket";
		}
	}
	
	/// <summary>
	/// Numbers longer than seven digits are cut to their first seven digits plus "..", so 123456789
	/// shows as 1234567..
	/// </summary>
	private void OnCredits (int credit)
	{
		string str = credit.ToString(CultureInfo.InvariantCulture);
		// HACKFIX: str太长在UILabel里面出bug
		credits.text = str.Length > 7 ? string.Format("{0:}..", str.Substring(0, 7)) : str;
		credits2.text = str.Length > 7 ? string.Format("{0}..", str.Substring(0, 7)) : str;
	}
	
	private void OnAdvancedGifts()
	{
		UpdateAdvancePrice(false);
		FixButtons(true);
		
		// The markers change only when they are out of step: refreshPriceObj should be active
		// exactly when ContainsGift is false.
		if (ActivityManager.ContainsGift == refreshPriceObj.activeSelf)
		{
			refreshPriceObj.SetActive(!ActivityManager.ContainsGift);
			freeObj.SetActive(ActivityManager.ContainsGift);
		}
	}
	
	private void OnFinishedGift()
	{
	    FixButtons(false);
	}
	
	/// <summary>
	/// The price key is the number of finished gifts plus one, which is the price of the next
	/// advance draw; with 2 finished gifts it looks up key 3. With anim true the value goes into
	/// valueToChange, which happens after a spin; otherwise it goes into startValue.
	/// </summary>
	private void UpdateAdvancePrice(bool anim)
	{
		var lottery = GameData.instance.GetLotteryPrice(ActivityManager.finishedGifts.Count + 1);
		if (anim)
		{
			priceAnimation.valueToChange = lottery.price;
		}
		else
		{
			priceAnimation.startValue = lottery.price;
		}
	}
	
	/// <summary>
	/// Handles RoulettePlate.Completed, which the plate raises once its result queue is empty. This
	/// is how input is unlocked after Ernie and after OnPlayAdvance.
	/// </summary>
	private void PlateCompleted()
	{
		FixButtons(true);
		
		if (plateType == RoulettePlate.Type.Advanced)
		{
			UpdateAdvancePrice(true);
			// After an advanced spin the new price is animated and a plate refresh is requested
			// with false, while the refresh button passes true.
			ActivityManager.RefreshPlate(false);
		}
		
		if (ActivityManager.ContainsGift == refreshPriceObj.activeSelf)
		{
			refreshPriceObj.SetActive(!ActivityManager.ContainsGift);
			freeObj.SetActive(ActivityManager.ContainsGift);
		}
	}
	
	/// <summary>
	/// Locks or unlocks every action button along with UICamera.enableEvents, which blocks all NGUI
	/// input while it is false. Both foregrounds are cleared, and Brush masks the inactive one
	/// again only when enable is true, so while input is locked neither plate button is masked.
	/// </summary>
	private void FixButtons(bool enable)
	{
		UICamera.enableEvents = enable;

		if (help != null)
		{
			help.isEnabled = enable;
		}
		exchange.isEnabled = enable;
		normalButton.isEnabled = advanceButton.isEnabled = enable;
		ernie.isEnabled = ernieTen.isEnabled = enable;
		advancefg.color = normalfg.color = Colors.Tran;
		playAdvance.isEnabled = enable;
		refreshAdvance.isEnabled = enable;
		
		if (enable)
		{
			Brush(plateType);
		}
	}
	
	private void OnHelp(GameObject go)
	{
		RouletteHelp.type = plateType;
		DialogMgr.Load("RouletteHelp");
	}
	
	private void OnErnie(GameObject go)
	{
		Ernie(1);
	}
	
	private void OnErnieTen(GameObject go)
	{
		Ernie(10);
	}
	
	private void OnClose(GameObject go)
	{
		WindowMgr.GoBack(go);
	}
	
	private void OnExchange(GameObject go)
	{
		DialogMgr.Load("ExchangeDialog");
	}

	// 普通
	private void OnNormal(GameObject go)
	{
		SwitchPlate(RoulettePlate.Type.Normal);
		
		RouletteCell[] cells = roulettePlate.machine.cells;
		foreach (RouletteCell cell in cells)
		{
			cell.Refresh();
		}
	}
	
	// 进阶
	private void OnAdvance(GameObject go)
	{
		if (CheckAdvanceVip)
		{
			SwitchPlate(RoulettePlate.Type.Advanced);
			
			RouletteCell[] cells = roulettePlate.machine.cells;
			foreach (RouletteCell cell in cells)
			{
				cell.Refresh();
			}
		}
	}
	
	/// <summary>
	/// The order matters. UpdateAccounts reads plateType, so it has to run after roulettePlate is
	/// reassigned. Only Normal and Advanced reassign roulettePlate; Silver or Golden leave the
	/// previous plate in place.
	/// </summary>
	private void SwitchPlate (RoulettePlate.Type type)
	{
		ActivityManager.GoGemLotteryInfo(type);
		
		normalPlate.gameObject.SetActive(type == RoulettePlate.Type.Normal);
		advancePlate.gameObject.SetActive(type == RoulettePlate.Type.Advanced);
		Brush (type);

		switch (type)
		{
		case RoulettePlate.Type.Normal:
			roulettePlate = normalPlate;
			plateConstant.SetActive(true);
			break;
		case RoulettePlate.Type.Advanced:
			roulettePlate = advancePlate;
			plateConstant.SetActive(false);
			break;
		}

		if (advanceEffect != null)
		{
			if (type == RoulettePlate.Type.Advanced)
			{
				advanceEffect.Attach();
			}
			else
			{
				advanceEffect.Detach();
			}
		}		
		
		UpdateAccounts();
	}
	
	/// <summary>
	/// Leaves the foreground of the shown plate's button transparent and masks the other one.
	/// </summary>
	private void Brush(RoulettePlate.Type type)
	{
		normalfg.color = type == RoulettePlate.Type.Normal ? Colors.Tran : Colors.Mask;
		advancefg.color = type == RoulettePlate.Type.Advanced ? Colors.Tran : Colors.Mask;
	}
	
	/// <summary>
	/// times is the number of spins. On the normal plate, lucky tickets cover spins first: 10 spins
	/// with 3 tickets charge for 7, and with 12 tickets the count drops to -2 and nothing is
	/// charged. The cost comes off the cached userinfo before the request is sent, and input stays
	/// locked until PlateCompleted.
	/// </summary>
	private void Ernie(int times)
	{
		if (!RechargeManager.CanPlayRoulette)
		{
			DialogMgr.Load("OpenRoulette");
			return;
		}
		
	    int tickets = times;
	    
		if (plateType == RoulettePlate.Type.Normal)
		{
			tickets -= ActivityManager.luckyTickets;
		}
		
		if (tickets > 0)
		{
			int multiple = CurrencyMultiple;
		    var price = GameData.instance.getPrice(Price_Roulette);
		    // tickets is positive at this point, so the uint cast keeps the value of spins times
		    // multiplier.
		    if (!UserManager.CanBuy(price, (uint)(tickets * multiple)))
		    {
		        return;
		    }
		    
		    var userinfo = UserManager.userInfo;
		    userinfo.gold -= tickets * price.gem * multiple;
		    UserManager.UpdateAccount();
		}
		
		// The enum's number is sent as the plate id, so Normal sends 1 and Advanced sends 4.
		ActivityManager.GoGemLottery(times, (int)plateType);

		FixButtons(false);
		roulettePlate.FixAnimation(false);
	}
	
	/// <summary>
	/// The first request here comes after the first 10-second wait, because OnEnable has already
	/// asked for info.
	/// </summary>
	private IEnumerator GoGemLotteryInfo()
	{
		while (enabled)
		{
		    yield return new WaitForSeconds(10f);
		    ActivityManager.GoGemLotteryInfo(plateType);
		}
	}
	
	private void OnPlayAdvance(GameObject go)
	{
		if (!RechargeManager.CanPlayRoulette)
		{
			DialogMgr.Load("OpenRoulette");
			return;
		}
		
		// Uses the same price key as UpdateAdvancePrice, so the price that is checked is the price
		// that is shown.
		var lottery = GameData.instance.GetLotteryPrice(ActivityManager.finishedGifts.Count + 1);
		if (!UserManager.CanBuy(lottery))
		{
			return;
		}
		
		FixButtons(false);
		roulettePlate.FixAnimation(false);
		
		ActivityManager.NextAdvance();
	}
	
	private void OnRefreshAdvance(GameObject go)
	{
		// A refresh is free while a gift is pending. Otherwise it needs GetMoney() of at least 500
		// and posts a Callboard notice when the player has less.
		if (!ActivityManager.ContainsGift && UserManager.GetMoney() < 500)
		{
			Callboard.Show(579);
			return;
		}
		ActivityManager.RefreshPlate(true);
		FixButtons(false);
	}
}
