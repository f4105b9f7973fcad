/*
 * Battle settlement window that keeps a static reference to itself between Awake and OnDestroy and
 * renders its panels one after another. Show and Hide toggle that instance, so they need the
 * window to exist.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 战斗结算
/// </summary>
public class BattleReward : Window
{
    public static BattleReward instance
    {
        get;
        private set;
    }

    public BattleRecordPanel recordPanel;    // 战斗记录面板
    public BattleRewardPanel rewardPanel;    // 战斗奖励面板
    public EquipLossPanel equipLossPanel;    // 装备损失面板
    public RewardRepairPanel repairPanel;    // 修理面板
    public RewardHead rewardHead;

    public override void Awake()
    {
        base.Awake();
        instance = this;
    }

    protected override IEnumerator RenderTask()
    {
        // Each panel's render finishes before the next starts, in this fixed order.
        yield return StartCoroutine(recordPanel.Render());
        yield return StartCoroutine(rewardPanel.Render());
        yield return StartCoroutine(equipLossPanel.Render(-1));
        yield return StartCoroutine(repairPanel.Render());
        yield return StartCoroutine(rewardHead.Render());
    }

    public static void Show()
    {
        NGUITools.SetActive(instance.gameObject, true);
    }

    public static void Hide()
    {
        NGUITools.SetActive(instance.gameObject, false);
    }

    public override void OnDestroy()
    {
        instance = null;
    }
}
