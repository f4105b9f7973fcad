/*
 * Shows the player's own battle rewards and handles the paid double-reward button. Render fills
 * experience, gold and bloodGem from the room's self fight detail and pops them in with
 * ShowReward; a double-reward click charges through FightManager, and the onDoubleReward event
 * redraws the amounts doubled. The event is subscribed in Awake and removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.fight;
using com.syvanex.data;

/// <summary>
/// 战斗奖励面板
/// </summary>
public class BattleRewardPanel : MonoBehaviour
{
    /// <summary>
    /// 双倍积分动画
    /// </summary>
    public ParticleSystemController dbleRewardEffect;

    /// <summary>
    /// 双倍积分按钮
    /// </summary>
    public UIImageButton dbleReward;

    public UILabel exp;             // 经验

    public UILabel gold;            // 金币

    public UILabel bloodGem;        // 生命之泉

    public UILabel honorLimit;      // 荣誉

    EffectCharger dbEffect;

    /// <summary>
    /// Set by Render so that re-enabling the panel afterwards keeps the shown amounts instead of
    /// blanking them.
    /// </summary>
    [HideInInspector]
    public bool rendered;

    public void Awake()
    {
        if (dbleReward) {
            dbEffect = dbleReward.GetComponent<EffectCharger>();
            UIEventListener.Get(dbleReward.gameObject).onClick += onDbleReward;
        }

        FightManager.onDoubleReward += onDoubleRewardResult;

        if (honorLimit == null)
        {
            var f = transform.FindChild("HonorLimit/bloodGemVal");
            if (f != null)
                honorLimit = f.GetComponent<UILabel>();
        }
    }

    public void OnEnable()
    {
        if ( !rendered ) {
            exp.text = bloodGem.text = gold.text = string.Empty;
        }

        if (honorLimit != null)
        {
            // 3000 while month card time remains, otherwise 300.
            int limit = ActivityManager.leftMonthCardTime() > 0 ? 3000 : 300;
            honorLimit.text = limit.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        dbleRewardEffect.Stop(true);
    }

    public void OnDisable()
    {
        // 隐藏
        dbleRewardEffect.Stop(true);
    }

    /// <summary>
    /// 渲染奖励信息
    /// </summary>
    /// <returns></returns>
    public IEnumerator Render()
    {
        rendered = true;

        var detail = CurrentRoom.selfFightDetail;

        if ( detail == null )
            yield break;

        exp.text = FormReward(detail.exp, detail.vipexp);
        gold.text = FormReward(detail.money, detail.vipmoney);
        bloodGem.text = detail.bloodgem.ToString(System.Globalization.CultureInfo.InvariantCulture);

        // Labels start at zero scale and stay hidden until ShowReward tweens them in.
        exp.transform.localScale = gold.transform.localScale = bloodGem.transform.localScale = Vector3.zero;

        StartCoroutine(ShowReward());

        if (dbEffect != null) {
            dbEffect.Attach();
        }
    }

    /// <summary>
    /// 逐步显示奖励
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowReward()
    {
        // Each label scales from 80 to 20 over 0.5s: bloodGem, then gold, then experience, each
        // 0.5s apart.
        TweenScale.Begin(bloodGem.gameObject, 0.5f, Vector3.one * 80f, Vector3.one * 20f);

        yield return new WaitForSeconds(0.5f);

        TweenScale.Begin(gold.gameObject, 0.5f, Vector3.one * 80f, Vector3.one * 20f);

        yield return new WaitForSeconds(0.5f);

        TweenScale.Begin(exp.gameObject, 0.5f, Vector3.one * 80f, Vector3.one * 20f);
    }

    /// <summary>
    /// [双倍积分]点击
    /// </summary>
    /// <param name="sender"></param>
    void onDbleReward(GameObject sender)
    {
        dbleRewardEffect.Play(sender.transform.position, false);

        Price price = GameData.instance.getPrice(Money.Dimond);
        // The effect plays on every click, but the request is sent only when the player can afford
        // one unit of the diamond price.
        if (UserManager.CanBuy(price, 1))
        {
            FightManager.DoubleReward();
        }
    }

    /// <summary>
    /// 产生奖励显示
    /// </summary>
    /// <param name="value"></param>
    /// <param name="vipvalue"></param>
    /// <returns></returns>
    static string FormReward(int value, int vipvalue)
    {
        // Example: 120 and 30 give "120[80ff80]+30[-]", with the VIP part in the green color code.
        return string.Format("{0}[80ff80]+{1}[-]", value, vipvalue);
    }

    /// <summary>
    /// [双倍积分]服务端已扣款，发送双倍积分奖励
    /// </summary>
    void onDoubleRewardResult()
    {
        if (dbEffect != null) {
            dbEffect.Detach();
        }

        var detail = CurrentRoom.selfFightDetail;
        if (detail == null)
            return;
        // Only the base amounts double, by a left shift; VIP extras stay as they were. Example:
        // exp 120 with vip 30 shows 240+30.
        exp.text = FormReward(detail.exp << 1, detail.vipexp);
        gold.text = FormReward(detail.money << 1, detail.vipmoney);
        bloodGem.text = (detail.bloodgem << 1).ToString(System.Globalization.CultureInfo.InvariantCulture);

        // The button is disabled after one successful double.
        dbleReward.isEnabled = false;

        StartCoroutine(ShowReward());
    }

    /// <summary>
    /// 卸载
    /// </summary>
    public void OnDestroy()
    {
        FightManager.onDoubleReward -= onDoubleRewardResult;
    }
}
