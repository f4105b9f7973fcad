/*
 * Gacha window with three kinds of draw, common (honor), super (gem) and big, each offered as one
 * draw or ten. Awake wires the buttons and caches the six prices; OnEnable subscribes to
 * ActivityManager events and starts the free-draw countdowns, and OnDisable removes the same
 * handlers. Every draw raises the dimmer and sends a request, and paid draws also disable the
 * buttons. The GachaPrize event then runs Renderer, which plays the charge effect and opens the
 * GachaPrize dialog. The big draws sit on the last page of a drag panel that is shown only at VIP
 * levels of at least VIP_BIG_GACHA.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// 扭蛋窗口。
/// </summary>
public class GachaWindow : Window
{
	/// <summary>
	/// Selects which ActivityManager request RequestGacha sends.
	/// </summary>
	private enum Type
	{
		Honor,
		Gem,
		Big,
	}

	public UILabel commonDesc;
	public UILabel commonFree;
	public GameObject commonCheck;
	public UISprite commonPriceIcon;
	public UILabel commonPriceValue;
	public GameObject commonDraw;
	public UISprite commonPriceIcon10;
	public UILabel commonPriceValue10;
	public GameObject commonDraw10;

	public UILabel superDesc;
	public UILabel superFree;
	public GameObject superCheck;
	public UISprite superPriceIcon1;
	public UILabel superPriceValue1;
	public GameObject superDraw1;
	public UISprite superPriceIcon10;
	public UILabel superPriceValue10;
	public GameObject superDraw10;

	public UITexture topMonth;
	public UITexture topDaily;
	public UISprite bigPriceIcon1;
	public UILabel bigPriceValue1;
	public GameObject bigDraw1;
	public UISprite bigPriceIcon10;
	public UILabel bigPriceValue10;
	public GameObject bigDraw10;

    public EffectCharger charger;
	public BigGachaEffect bigGachaEffect;
    public Transform dragPanelTrans;
	public GameObject bigMonth;
	public GameObject bigDaily;
	public SlipGroup slipGroup;
    private UIGrid dragGrid;

	private Price priceCommon;
	private Price priceAdvance;
	private Price priceCommon10;
	private Price priceAdvance10;
	private Price priceBig1;
	private Price priceBig10;

	/// <summary>
	/// Minimum VIP level for the big gacha page. It starts at 12, and Awake replaces it with
	/// concept 60000 when that text parses as an integer. Because it is static, a replaced value
	/// carries over to later instances.
	/// </summary>
	private static int VIP_BIG_GACHA = 12;
    private static string free = null;
    /// <summary>
    /// Cached free-draw text. The price labels are compared with it to decide whether a draw is
    /// free, so it must match what CheckFreeSuper and the countdowns write. If the concept is
    /// empty, it is fetched again on every read.
    /// </summary>
    private static string Free
    {
        get
        {
            if (string.IsNullOrEmpty(free))
            {
                free = TextPool.GetConcept(107);
            }
            return free;
        }        
    }

    private EffectCharger commonFreeEffect;
    private EffectCharger superFreeEffect;
    private GameObject capsule3;
    private GameObject dimmerObj;

	public override void Awake()
	{
		base.Awake();

		UIEventListener.Get(commonCheck).onClick += OnCommonCheck;
		UIEventListener.Get(commonDraw).onClick += OnCommonDraw;
		UIEventListener.Get(commonDraw10).onClick += OnCommonDraw10;

		UIEventListener.Get(superCheck).onClick += OnSuperCheck;
		UIEventListener.Get(superDraw1).onClick += OnSuperDraw1;
		UIEventListener.Get(superDraw10).onClick += OnSuperDraw10;

		UIEventListener.Get(bigDraw1).onClick += OnBigDraw1;
		UIEventListener.Get(bigDraw10).onClick += OnBigDraw10;
		UIEventListener.Get(bigMonth).onClick += OnBigMonth;
		UIEventListener.Get(bigDaily).onClick += OnBigDaily;

		UIEventListener.Get(slipGroup.prev).onClick += OnPrev;
		UIEventListener.Get(slipGroup.next).onClick += OnNext;

        commonFreeEffect = commonDraw.GetComponent<EffectCharger>();
        superFreeEffect = superDraw1.GetComponent<EffectCharger>();

        // Grid of the drag panel; its page-change event drives the big gacha effect and the page
        // indicator.
        dragGrid = dragPanelTrans.GetComponentInChildren<UIGrid>();
        dragGrid.dragNewContentAround += OnDragFinished;

        Transform t = dragPanelTrans.Find("Table/Capsule3");
        if (t != null)
        {
            capsule3 = t.gameObject;
            // This uses the threshold from before the concept override further down; OnEnable sets
            // visibility again with the current value.
            capsule3.SetActive(UserManager.VipStatus >= VIP_BIG_GACHA);
        }

		priceCommon = GameData.instance.GachaPriceCommon;
		priceAdvance = GameData.instance.GachaPriceAdvance;
		priceCommon10 = GameData.instance.GachaPriceCommon10;
		priceAdvance10 = GameData.instance.GachaPriceAdvance10;
		priceBig1 = GameData.instance.GachaPriceBig1;
		priceBig10 = GameData.instance.GachaPriceBig10;

		GameData.SetIconPrice(commonPriceIcon, commonPriceValue, priceCommon);
		GameData.SetIconPrice(commonPriceIcon10, commonPriceValue10, priceCommon10);
		GameData.SetIconPrice(superPriceIcon1, superPriceValue1, priceAdvance);
		GameData.SetIconPrice(superPriceIcon10, superPriceValue10, priceAdvance10);
		GameData.SetIconPrice(bigPriceIcon1, bigPriceValue1, priceBig1);
		GameData.SetIconPrice(bigPriceIcon10, bigPriceValue10, priceBig10);

		charger.normlized = true;
		commonCheck.SetActive(false);
		superCheck.SetActive(false);

		// The Label child of each draw button, when present, gets the one-draw or ten-draw text.
		var tip1 = TextPool.Get(619);
		var tip10 = TextPool.Get(620);

		var child = commonDraw.transform.FindChild("Label");
		if (child != null) child.GetComponent<UILabel>().text = tip1;
		child = commonDraw10.transform.FindChild("Label");
		if (child != null) child.GetComponent<UILabel>().text = tip10;

		child = superDraw1.transform.FindChild("Label");
		if (child != null) child.GetComponent<UILabel>().text = tip1;
		child = superDraw10.transform.FindChild("Label");
		if (child != null) child.GetComponent<UILabel>().text = tip10;

		child = bigDraw1.transform.FindChild("Label");
		if (child != null) child.GetComponent<UILabel>().text = tip1;
		child = bigDraw10.transform.FindChild("Label");
		if (child != null) child.GetComponent<UILabel>().text = tip10;

		string txt = TextPool.GetConcept(60000);
		int vip;
		if (!string.IsNullOrEmpty(txt) && int.TryParse(txt, out vip))
		{
			VIP_BIG_GACHA = vip;
		}

		// Dimmer object; ShowDimmer does nothing when this child is absent.
		var back = transform.FindChild("Foreground");
		if (back != null) dimmerObj = back.gameObject;
	}

	/// <summary>
	/// Page 0 stops the big gacha effect and any other page plays it. The prev/next indicator is
	/// then updated from the grid's current and last index.
	/// </summary>
	public void OnDragFinished(int contentIndex)
	{
		if (contentIndex == 0)
		{
			bigGachaEffect.Stop();
		}
		else
		{
			bigGachaEffect.Play();
		}
		slipGroup.Set(dragGrid.CurIndex, dragGrid.MaxIndex);
	}

	public void OnEnable()
	{
		// Visibility is recomputed on each enable, so a VIP change takes effect when the window is
		// reopened.
		bool visiable = UserManager.VipStatus >= VIP_BIG_GACHA;
		capsule3.SetActive(visiable); 
		slipGroup.gameObject.SetActive(visiable);
		slipGroup.Set(dragGrid.CurIndex, dragGrid.MaxIndex);

		CheckFreeCommon();
		CheckFreeSuper();
		charger.Detach();
		// A paid draw leaves the buttons disabled until a prize arrives, so they are re-enabled
		// here to keep the window from reopening with dead buttons.
		Enable(true);

		ActivityManager.GachaPrize += OnGachaPrize;
		ActivityManager.GachaFreeCommonChanged += CheckFreeCommon;
		ActivityManager.GachaFreeSuperChanged += CheckFreeSuper;
		ActivityManager.RequestBigGach();
		// Changes to the super free state also refresh the top textures through
		// GachTopDailyChanged. OnDisable removes every handler added here.
		ActivityManager.GachaFreeSuperChanged += GachTopDailyChanged;

		WindowMgr.onWindowChanged += OnWindowChanged;
		ShowDimmer(false);
	}

	public override void OnDisable()
	{
		base.OnDisable();

		ActivityManager.GachaPrize -= OnGachaPrize;
		ActivityManager.GachaFreeCommonChanged -= CheckFreeCommon;
		ActivityManager.GachaFreeSuperChanged -= CheckFreeSuper;
		ActivityManager.GachaFreeSuperChanged -= GachTopDailyChanged;
		WindowMgr.onWindowChanged -= OnWindowChanged;

		EffectCharger.Changed(commonFreeEffect, false);
		EffectCharger.Changed(superFreeEffect, false);
		topMonth.mainTexture = null;
		topDaily.mainTexture = null;
		ShowDimmer(false);
	}

	/// <summary>
	/// Any window change completes the pending gacha in ActivityManager.
	/// </summary>
	void OnWindowChanged(Window w)
	{
		ActivityManager.CompleteGacha();
	}

	protected override IEnumerator RenderTask()
	{
		// The panel's x position picks the effect state: at x = 0 the effect stops, and at x =
		// -300 it plays.
		if (dragPanelTrans.localPosition.x > -256)
		{
			bigGachaEffect.Stop();
		}
		else
		{
			bigGachaEffect.Play();
		}

		// When the big gacha capsule is shown and the grid is not on its last page, the grid
		// scrolls to that page.
		if (capsule3.activeInHierarchy && dragGrid.CurIndex != dragGrid.MaxIndex)
		{
			dragGrid.ScrollSmooth(dragGrid.MaxIndex);
		}

		// The two top textures load one after the other, and each is assigned only after its own
		// load finishes.
		var path = GetGachaPath(GameData.TopMonthGachaId);
		yield return loader.Load(path);
		topMonth.mainTexture = AssetLoader.getResource<Texture2D>(path);

		path = GetGachaPath(GameData.TopDailyGachaId);
		yield return loader.Load(path);
		topDaily.mainTexture = AssetLoader.getResource<Texture2D>(path);
	}

	/// <summary>
	/// A gacha entry with a nonzero itemId uses that item's path; otherwise the role's big bust
	/// image is used.
	/// </summary>
	static string GetGachaPath(int gachaid)
	{
		GemGacha gg = GameData.instance.GetGacha(gachaid);
		if (gg.itemId != 0)
		{
			return SuperWeapon.GetPath(GameData.instance.getItem(gg.itemId));
		}
		else
		{
			return CsRoleMgr.instance.GetBigBustPath(CsRoleMgr.instance.GetRoleById(gg.roleId));		
		}
	}

	/// <summary>
	/// Restores the paid price display and clears the free highlight first. With no free draws
	/// left, the label shows zero of the total and no countdown starts; otherwise a countdown runs
	/// until the free draw is ready.
	/// </summary>
	void CheckFreeCommon()
	{
		GameData.SetIconPrice(commonPriceIcon, commonPriceValue, priceCommon);
		EffectCharger.Changed(commonFreeEffect, false);

		if (ActivityManager.GachaCommonFrees < 1)
		{
			commonFree.text = TextPool.Get(627, 0, ActivityManager.GachaCommonTotal);
		}
		else
		{
			StartCoroutine(CommonCountDown());
		}
	}

	/// <summary>
	/// A remaining time below 1 means a free draw is ready now, so the price label shows Free,
	/// which OnSuperDraw1 checks for; otherwise the countdown takes over.
	/// </summary>
	void CheckFreeSuper()
	{
		GameData.SetIconPrice(superPriceIcon1, superPriceValue1, priceAdvance);
		int remain = ActivityManager.GachaSuperRemain;
        if (remain < 1)
        {
            superPriceValue1.text = Free;
			superFree.text = TextPool.GetConcept(112);
			EffectCharger.Changed(superFreeEffect, true);
		}
        else
        {
			EffectCharger.Changed(superFreeEffect, false);
			StartCoroutine(SuperCountDown());
        }
	}
	/// <summary>
	/// Reruns RenderTask unless the window is already rendering, so two texture loads don't
	/// overlap.
	/// </summary>
	void GachTopDailyChanged()
	{
		if (!IsRendering)
		{
			StartCoroutine(RenderTask());
		}
	}
    /// <summary>
    /// Generation counters: each countdown start increments one, and a running countdown stops as
    /// soon as its captured value no longer matches.
    /// </summary>
    int commonIndex;
    int superIndex;
    /// <summary>
    /// Refreshes the label once a second from GachaCommonRemain. For example, after two
    /// CheckFreeCommon calls the first loop holds 1 while commonIndex is 2, so it exits without
    /// touching any label. Only the second loop marks the draw free once the remaining time drops
    /// below 1.
    /// </summary>
    IEnumerator CommonCountDown()
    {
        int tmpIndex = ++commonIndex;
        int remain = ActivityManager.GachaCommonRemain;
        while (tmpIndex == commonIndex && remain > 0)
        {
			commonFree.text = TextPool.Get(626, ActivityManager.FormatShortTime(remain));
            yield return new WaitForSeconds(1);
            remain = ActivityManager.GachaCommonRemain;
        }

        if (tmpIndex == commonIndex && remain < 1)
        {
            commonPriceValue.text = Free;
			commonFree.text = TextPool.Get(627, ActivityManager.GachaCommonFrees, ActivityManager.GachaCommonTotal);
			EffectCharger.Changed(commonFreeEffect, true);
		}
    }

    IEnumerator SuperCountDown()
    {
		int tmpIndex = ++superIndex;
		int remain = ActivityManager.GachaSuperRemain;
		while (tmpIndex == superIndex && remain > 0)
		{
			superFree.text = TextPool.Get(626, ActivityManager.FormatShortTime(remain));
			yield return new WaitForSeconds(1);
			remain = ActivityManager.GachaSuperRemain;
		}
		if (tmpIndex == superIndex && remain < 1)
		{
            superPriceValue1.text = Free;
			superFree.text = TextPool.GetConcept(112);
			EffectCharger.Changed(superFreeEffect, true);
		}
    }

	void OnCommonCheck(GameObject go)
	{
		GachaListDialog.type = GachaListDialog.Type.Common;
		DialogMgr.Load("GachaListDialog");
	}

    void OnCommonDraw(GameObject go)
    {
        // A label equal to Free means a free draw, sent as 0 times without disabling the buttons.
        // Otherwise a paid single draw is sent, or the honor exchange tab opens when the player
        // can't pay.
        if (commonPriceValue.text.Equals(Free))
		{
			RequestGacha(Type.Honor, 0);
        }
        else if (UserManager.CanBuy(priceCommon))
        {
			RequestGacha(Type.Honor, 1);
			Enable(false);
		}
        else
        {
			RechargeManager.ShowRecharge(RechargeWindow.Tab.ExchangeHonor);
        }
	}

	void OnCommonDraw10(GameObject go)
	{
		if (UserManager.CanBuy(priceCommon10))
		{
			RequestGacha(Type.Honor, 10);
			Enable(false);
		}
		else
		{
			RechargeManager.ShowRecharge(RechargeWindow.Tab.ExchangeHonor);
		}
	}

	void OnSuperCheck(GameObject go)
    {
        GachaListDialog.type = GachaListDialog.Type.Super;
        DialogMgr.Load("GachaListDialog");
    }

    void OnSuperDraw1(GameObject go)
    {
        // Super single draws do nothing at all until the green equipment flag is set.
        if (!UserManager.isGreenEquipCleared)
        {
            return;
        }

        if (superPriceValue1.text.Equals(Free))
        {
            RequestGacha(Type.Gem, 0);
        }else if (UserManager.CanBuy(priceAdvance))
        {
			RequestGacha(Type.Gem, 1);
			Enable(false);
        }
        else
        {
            RechargeManager.ShowRecharge(RechargeWindow.Tab.Recharge);
        }
	}

	void OnSuperDraw10(GameObject go)
	{
		if (UserManager.CanBuy(priceAdvance10))
		{
			RequestGacha(Type.Gem, 10);
			Enable(false);
		}
		else
		{
			RechargeManager.ShowRecharge(RechargeWindow.Tab.Recharge);
		}
	}

	void OnBigDraw1(GameObject go)
	{
		BigDraw(priceBig1, 1);
	}

	void OnBigDraw10(GameObject go)
	{
		BigDraw(priceBig10, 10);
	}

	/// <summary>
	/// Shared by both big buttons; big draws have no free branch.
	/// </summary>
	void BigDraw(Price price, int times)
	{
		if (UserManager.CanBuy(price))
		{
			RequestGacha(Type.Big, times);
			Enable(false);
		}
		else
		{
			RechargeManager.ShowRecharge(RechargeWindow.Tab.Recharge);
		}
	}

	/// <summary>
	/// The dimmer goes up before the request and is lowered by OnGachaPrize or at the end of
	/// Renderer.
	/// </summary>
	void RequestGacha(Type type, int times)
	{
		ShowDimmer(true);
		switch (type)
		{
			case Type.Honor:
				ActivityManager.HonorGacha(times, false);
				break;
			case Type.Gem:
				ActivityManager.GemGacha(times, false);
				break;
			case Type.Big:
				ActivityManager.BigGacha(times, false);
				break;
		}
	}

	void OnBigMonth(GameObject go)
	{
		GachPrizeItem.ShowDetails(GameData.TopMonthGachaId);
	}

	void OnBigDaily(GameObject go)
	{
		GachPrizeItem.ShowDetails(GameData.TopDailyGachaId);
	}

	void OnPrev(GameObject go)
	{
		if (dragGrid != null)
		{
			dragGrid.ScrollSmooth(dragGrid.CurIndex - 1);
		}
	}
	void OnNext(GameObject go)
	{
		if (dragGrid != null)
		{
			dragGrid.ScrollSmooth(dragGrid.CurIndex + 1);
		}
	}

    /// <summary>
    /// A null or empty prize list restores the buttons and hides the dimmer without opening the
    /// prize dialog.
    /// </summary>
    void OnGachaPrize(IList<int> prizes)
    {
        if (prizes == null || prizes.Count <  1)
        {
            Enable(true);
            ShowDimmer(false);
            return;
        }
        StartCoroutine(Renderer(prizes));
    }

    void Enable(bool enable)
    {
        commonCheck.GetComponent<UIButton>().isEnabled = enable;
        commonDraw.GetComponent<UIButton>().isEnabled = enable;
        commonDraw10.GetComponent<UIButton>().isEnabled = enable;

        superCheck.GetComponent<UIButton>().isEnabled = enable;
        superDraw1.GetComponent<UIButton>().isEnabled = enable;
        superDraw10.GetComponent<UIButton>().isEnabled = enable;

		bigDraw1.GetComponent<UIButton>().isEnabled = enable;
		bigDraw10.GetComponent<UIButton>().isEnabled = enable;
    }

    void ShowDimmer(bool show)
    {
        if (dimmerObj != null)
        {
            dimmerObj.SetActive(show);
        }
    }

    /// <summary>
    /// Any open dialog is hidden first, and the loop waits until it is inactive plus 0.1 seconds,
    /// so the prize dialog does not open over it.
    /// </summary>
    IEnumerator Renderer(IList<int> itemids)
    {
		ShowDimmer(true);

        var dlg = DialogMgr.currentDialog;
        if (dlg != null)
        {
            DialogMgr.HideAndClear(dlg);
            while (dlg.gameObject.activeInHierarchy)
            {
                yield return new WaitForFixedUpdate();
            }
            yield return new WaitForSeconds(0.1F);
        }

		// The charge sequence of 0.2 seconds, a sound and then 1 second is skipped while
		// ActivityManager.GachaAgaining is true.
		if (!ActivityManager.GachaAgaining)
		{
			charger.Attach();
			yield return new WaitForSeconds(0.2F);
			AudioTools.PlayAudio(61);
			yield return new WaitForSeconds(1);
			charger.Detach();
		}

        Enable(true);
		DialogMgr.Load("GachaPrize");
		ShowDimmer(false);
    }
}
