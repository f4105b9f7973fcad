/*
 * Shows the current and next VIP level with a progress bar towards the next, redrawing on enable
 * and on every VIP cash change while enabled; the check button opens the CheckVip dialog.
 */
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// 当前VIP面板
/// </summary>
public class VipLevelPanel : MonoBehaviour
{
    public VipLevel vipCurrent;
    public VipLevel vipNext;
    public UIButton check;
    public UISlider prog;
    public UILabel progLabel;

    public void Awake()
    {
        UIEventListener.Get(check.gameObject).onClick += OnCheck;

        if (GlobalConfigs.isInReview)
        {
            progLabel.gameObject.SetActive(false);
        }
    }
	
    public void OnEnable()
    {
		Refresh();
        RechargeData.VipCashChanged += Refresh;
    }
	
    public void OnDisable()
    {
        RechargeData.VipCashChanged -= Refresh;
    }

    void OnCheck(GameObject go)
    {
        DialogMgr.Load("CheckVip");
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    private void Refresh()
	{//VIP面板
        int currentLevel = RechargeData.vipLevelCurrent;
        int nextLevel = RechargeData.vipLevelNext;

        vipCurrent.SetLevel(currentLevel, true, false);
        vipNext.SetLevel(nextLevel, true, false);
        // Equal levels mean there is no next level: the bar is full, it gets its text, and the
        // next badge is hidden.
        if (nextLevel == currentLevel)
        {
            prog.sliderValue = 1;
            progLabel.text = TextPool.Get(426);
            vipNext.gameObject.SetActive(false);
        }
        else
        {
            vipNext.gameObject.SetActive(true);
            VIP current = GameData.instance.GetVip(currentLevel);
            // No row for the current level counts as a start of 0.
            var currentExp = current != null ? current.recharge : 0;

            VIP next = GameData.instance.GetVip(nextLevel);

            //进度条
            prog.sliderValue = (float)(RechargeData.accumulateValue - currentExp) / (next.recharge - currentExp);
            // The bar shows progress within the current step; e.g. current 1000, next 3000 and
            // accumulated 1800 give 0.4, and the label gets (3000 - 1800) / 10 = 120 in integer
            // division.
            progLabel.text = TextPool.Get(427, (next.recharge- RechargeData.accumulateValue) / 10);
        }
	}
}
