/*
 * Data and list view for robot levels. RobotLevelListData is built only through toData, which
 * copies name, head icon and the three rewards from an AILevel and adds passed and locked flags.
 * Each item shows the name and lock, greys locked levels, and shows either the passed marker or
 * the reward price. It hides the connector line from the last AI level onwards. Every level
 * neither passed nor locked is highlighted after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.data;

public class RobotLevelListData
{
    public int id;
    public string name;
    public int icon;
    public int gold;
    public int bloodGem;
    public int gem;


    public bool passed;
    public bool locked;

    /// <summary>
    /// Private, so instances come only from toData.
    /// </summary>
    private RobotLevelListData(int id)
    {
        this.id = id;
    }

    public static RobotLevelListData toData(AILevel lvl, bool passed, bool locked)
    {
        return new RobotLevelListData(lvl.id)
        {
            name = lvl.name,
            icon = lvl.levelHead,
            gold = lvl.rewardGold,
            bloodGem = lvl.rewardBloodGem,
            gem = lvl.rewardGem,

            passed = passed,
            locked = locked,
        };
    }
}

/// <summary>
/// 关卡列表
/// </summary>
public class RobotLevelListItem : BaseListItem<RobotLevelListData>
{
    public UILabel levelName;

    public UISprite rewardIcon;
    public UILabel rewardValue;

    public GameObject lockObj;
    public GameObject rewardObj;
    public GameObject rewardContent;
    //已经通过标识
    public GameObject rewardPassed;
    //是否是最后一个关卡，最后一个关卡不显示小连接线条
    public GameObject lines;

    /// <summary>
    /// 背景图片
    /// </summary>
    public UISprite bg;
    /// <summary>
    /// 关卡头像
    /// </summary>
    public UITexture texture;

    public override Coroutine Render(MonoBehaviour coMgr)
    {
        // The coroutine runs on the given MonoBehaviour, so the delayed highlight lives on that
        // object; the parameterless RenderTask does nothing.
        return coMgr.StartCoroutine(RenderTask(coMgr));
    }

    protected override IEnumerator RenderTask()
    {
        yield break;
    }

    private IEnumerator RenderTask(MonoBehaviour coMgr)
    {
        levelName.text = data.name;

        lockObj.SetActive(data.locked);
        rewardObj.SetActive(true);

        var color = data.locked ? Color.gray : Color.white;
        this.bg.color = color;
        this.texture.color = color;

        rewardPassed.SetActive(data.passed);
        rewardContent.SetActive(!data.passed);
        // The reward price is filled only for levels not yet passed, which are the only ones
        // showing the reward content.
        if (!data.passed)
        {
            GameData.SetIconPrice(rewardIcon, rewardValue, data.gem, data.bloodGem, data.gold, 0, 0);
        }

        //最后一个关卡，隐藏连接线
        if(data.id>= RobotConfigs.Instance.LastAILevel.id)
        {
            // Any level whose id is at least the last AI level's id hides its connector line.
            lines.SetActive(false);
        }

        if (!data.passed && !data.locked)
        {
            // Started on coMgr as well, after a 2 second wait.
            coMgr.StartCoroutine(IndicatorThis());
        }
        yield return 0;
    }

    private IEnumerator IndicatorThis()
    {
        yield return new WaitForSeconds(2.0f);
        //提示，设置背景光
        PromoteHighlight.Twincle(this.bg.gameObject, Color.white, new Color(100 / 255f, 200 / 255f, 1f, 1.0f), 1f);
    }
}

public class RobotLevelListMgr : ListComponent<RobotLevelListData>
{
}
