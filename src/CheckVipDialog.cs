/*
 * Lets the player browse VIP levels starting from their own, showing each level's gold and
 * experience bonus texts, its background image and, if the level has a gift pack, the pack panel.
 * OnPrev and OnNext ask Refresh to draw a candidate level and commit it to vipLevel only when
 * Refresh returns true. Restrict then updates the arrows. Refresh starts the Vip coroutine, which
 * switches the panels and loads the background asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using com.syvanex.data;
using UnityEngine;


public class CheckVipDialog : Dialog
{
    /// <summary>
    /// Upper bound for browsing: the next arrow is disabled once vipLevel reaches 25.
    /// </summary>
    const int MaxVipLevel = 25;

    public UITexture background;
	public GameObject buy;
	public GameObject close;
    public GameObject prev;
    public GameObject next;
	
	public UILabel goldIncome;
	public UILabel expIncome;
	public UILabel level;

    public UILabel goldIncomeNoPack;
    public UILabel expIncomeNoPack;

    public GameObject panelWithPack;
    public GameObject panelNoPack;

    public UIButton packBuy;

    public GameObject vipPackList;
    public UISprite packIcon;
    public GameObject packOwned;

    /// <summary>
    /// Level being displayed, reset to the player's current level each time the dialog is enabled.
    /// </summary>
    int vipLevel;

	public override void Awake()
    {
        UIEventListener.Get(buy).onClick += OnBuy;
        UIEventListener.Get(close).onClick += OnClose;
        UIEventListener.Get(prev).onClick += OnPrev;
        UIEventListener.Get(next).onClick += OnNext;

        // The buy button and the pack list object both open the same VIP pack modal.
        UIEventListener.Get(packBuy.gameObject).onClick += OnPackBuy;
        UIEventListener.Get(vipPackList).onClick += OnPackBuy;
	}

    public override void OnEnable()
    {
        base.OnEnable();
        vipLevel = RechargeData.vipLevelCurrent;
        Refresh(vipLevel);
        Restrict();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        background.mainTexture = null;
    }
	
    void OnBuy(GameObject go)
    {
		DialogMgr.Hide(this);
        RechargeManager.GoRecharge(false);
    }
	
	void OnClose(GameObject go)
    {
		DialogMgr.Hide(this);
    }

    void OnPrev(GameObject go)
    {
        // vipLevel changes only if the target level could be drawn; a refused level leaves the
        // current view and arrows untouched.
        if (Refresh(vipLevel - 1))
        {
            vipLevel--;
            Restrict();
        }
    }

    void OnNext(GameObject go)
    {
        if (Refresh(vipLevel + 1))
        {
            vipLevel++;
            Restrict();
        }
    }

    void OnPackBuy(GameObject go)
    {
        ModalMgr.Load("VipPackList");
    }

    void Restrict()
    {
        // Only the range 0..25 is checked here; a level inside it can still be refused by Refresh.
        prev.GetComponent<UIImageButton>().isEnabled = vipLevel > 0;
        next.GetComponent<UIImageButton>().isEnabled = vipLevel < MaxVipLevel;
    }

    bool Refresh(int lvl)
    {
        VIP vip = GameData.instance.GetVip(lvl);
        if (vip != null)
        {
            // A level whose vipShow is above the player's real level is refused; e.g. at current
            // level 3, a level with vipShow 4 raises notice 527 with 4 and the level, and returns
            // false.
            if (vip.vipShow > RechargeData.vipLevelCurrent)
            {
                Callboard.Show(527, vip.vipShow, lvl);
                return false;
            }

            goldIncome.text = goldIncomeNoPack.text = TextPool.Get(341, vip.gold);
            expIncome.text = expIncomeNoPack.text = TextPool.Get(342, vip.exp);
            level.text = lvl.ToString(CultureInfo.InvariantCulture);

            StartCoroutine(Vip(vip));
            return true;
        }
        else if (lvl == 0)
        {
            // Level 0 may have no VIP row; it is still displayable, with zero bonuses and the
            // level-0 background.
            goldIncome.text = goldIncomeNoPack.text = TextPool.Get(341, 0);
            expIncome.text = expIncomeNoPack.text = TextPool.Get(342, 0);
            level.text = lvl.ToString(CultureInfo.InvariantCulture);

            StartCoroutine(Vip(null));
            return true;
        }

        return false;
    }

    IEnumerator Vip(VIP vip)
    {
        string path = string.Empty;
        if (vip != null)
        {
            path = GameData.instance.GetVipPath(vip);

            // The gift id on the VIP row decides which panel shows; the owned mark reflects
            // whether the player already holds that gift.
            VIPGift gift = GameData.instance.GetVipGift(vip.vipGift);
            if (gift != null)
            {
                panelNoPack.SetActive(false);
                panelWithPack.SetActive(true);
                packIcon.spriteName = gift.pic;
                packOwned.SetActive(ActivityManager.HasVipGift(gift));
            }
            else
            {
                panelNoPack.SetActive(true);
                panelWithPack.SetActive(false);
            }
        }
        else
        {
            path = GameData.instance.GetVipPath(0);
            panelNoPack.SetActive(true);
            panelWithPack.SetActive(false);
        }

        AssetLoader loader = WindowMgr.current.loader;
        yield return loader.Load(path, true);

        background.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }
}
