/*
 * Level-up dialog showing the previous and new VIP level, the accumulated value, the new level's
 * gold and experience bonuses and, if that level has a gift, the pack label. Two effects are
 * attached 0.1 seconds after enabling and detached on disable. The check button clears the dialog
 * queue and opens CheckVip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using com.syvanex.data;

/// <summary>
/// VIP升级界面
/// </summary>
public class VipLevelUpDlg : Dialog
{
    public GameObject confirm;
    public GameObject check;

    public UILabel levelBefore;
    public UILabel levelAfter;
    
    public UILabel money;
    public UILabel goldIncome;
    public UILabel expIncome;

    public EffectCharger effectArrow;
    public EffectCharger effectExcited;

    public UILabel vipPack;

    public override void Awake()
    {
        UIEventListener.Get(confirm).onClick += OnConfirm;
        UIEventListener.Get(check).onClick += OnCheck;

        // Both effects are set to normlized before any attach.
        effectArrow.normlized = effectExcited.normlized = true;

        vipPack.text = TextPool.Get(597);  // VIP礼包
        vipPack.gameObject.SetActive(false);
    }
	
    public override void OnEnable()
    {
        base.OnEnable();

        levelAfter.text = RechargeData.vipLevelCurrent.ToString(CultureInfo.InvariantCulture);
        levelBefore.text = RechargeData.vipLevelPrevious.ToString(CultureInfo.InvariantCulture);

        // Scaled by 0.01; e.g. 12345 shows as 123.45.
        money.text = (RechargeData.accumulateValue * 0.01f).ToString(CultureInfo.InvariantCulture);

        VIP vip = GameData.instance.GetVip(RechargeData.vipLevelCurrent);
        if (vip != null)
        {
            // Bonuses show as percentages, e.g. gold 20 gives +20%.
            goldIncome.text = string.Format("+{0}%", vip.gold);
            expIncome.text = string.Format("+{0}%", vip.exp);

            //VIP礼包
            vipPack.gameObject.SetActive(GameData.instance.GetVipGift(vip.vipGift) != null);
        }
        else
        {
            // No row for the new level: zero bonuses and no pack label.
            goldIncome.text = expIncome.text = "+0%";
            vipPack.gameObject.SetActive(false);
        }

        StartCoroutine(EffectTask());
    }

    public override void OnDisable()
    {
        base.OnDisable();

        effectArrow.Detach();
        effectExcited.Detach();
    }

    void OnConfirm(GameObject go)
    {
		DialogMgr.Hide(this);
    }

    void OnCheck(GameObject go)
    {
        DialogMgr.ClearQueue();
        DialogMgr.Load("CheckVip");
    }

    IEnumerator EffectTask()
    {
        yield return new WaitForSeconds(0.1f);

        effectArrow.Attach();
        effectExcited.Attach();
    }
}
