/*
 * Waiting dialog shown while a ranked match is being found. Match stores the match type in a
 * static field and loads the dialog, and OnEnable reads it to choose the header texts. While
 * enabled, UpdateTime counts elapsed seconds and polls the server for queue info, which arrives
 * through onRankInfo; a team sync closes the dialog. Event subscriptions made in OnEnable are
 * removed in OnDisable.
 */
using System.Collections;
using UnityEngine;
using com.syvanex.fight;

/// <summary>
/// 排位赛对话框
/// </summary>
public class RankMatchDialog : Dialog
{
    static int type = 0;

    /// <summary>
    /// 排位赛对战弹框
    /// </summary>
    /// <param name="t">赛制类型：1、个人赛，2、团队赛</param>
    public static void Match(int t)
    {
        type = t;
        DialogMgr.Load("RankMatch");
    }

    public UILabel timeCount;
    private int currentTime;
    public UILabel fightCount;
    public UILabel readyCount;
    public UILabel averageTime;
    public UILabel score;
    public UILabel wins;
    public UILabel title;
    public UILabel note;

    /// <summary>
    /// 对战弹框显示
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        currentTime = 0;
        StartCoroutine(UpdateTime());
        RankManager.onRankInfo += onRankInfo;
        RankManager.onSynRankTeamInfo += onRankingChanged;
        
        averageTime.text = TextPool.Get(195, "--:--");
        readyCount.text = TextPool.Get(194, "-");
        fightCount.text = TextPool.Get(193, "-");
        // Type 0 shows no score or wins; types 1 and 2 show the same score and wins texts.
        switch (type) {
            case 0:
                score.text = string.Empty;
                wins.text = string.Empty;
                title.text = TextPool.Get(569);
                note.text = TextPool.Get(571);
                break;
            case 1:
                score.text = TextPool.Get(565, FightManager.MatchPoint);
                wins.text = TextPool.Get(566, FightManager.Wins);
                title.text = TextPool.Get(570);
                note.text = TextPool.Get(572);
                break;
            case 2:
                score.text = TextPool.Get(565, FightManager.MatchPoint);
                wins.text = TextPool.Get(566, FightManager.Wins);
                title.text = TextPool.Get(570);
                note.text = TextPool.Get(572);
                break;
        }
    }

    /// <summary>
    /// 队伍信息刷新
    /// </summary>
    private void onRankingChanged()
    {
        DialogMgr.Hide(this, false);
    }

    /// <summary>
    /// 更新对战倒计时
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdateTime()
    {
        // A request is sent at the top of each loop and again when the count is a multiple of 4.
        // At 200 seconds TimeOut leaves the queue and, since it returns true, the coroutine ends
        // without resetting the count.
        while (enabled) {
            Request();
            yield return new WaitForSeconds(1f);
            ++currentTime;
            if (currentTime == 200) {
                if ( TimeOut() ) // 超时
                    yield break;
                currentTime = 0;
            }
            timeCount.text = CalendarUtil.timeToString(currentTime);
            if ( currentTime % 4 == 0 )
                Request();
        }
    }

    /// <summary>
    /// 退出匹配
    /// </summary>
    public void onCancel()
    {
        Cancel();
        // The dialog closes here only when no ranked players remain listed; otherwise it stays
        // open until a team sync hides it.
        if (RankManager.rankplayers.Count < 1) {
            DialogMgr.Hide(this, false);
        }
    }

    /// <summary>
    /// 服务端推送[当前匹配时间及玩家数信息]
    /// </summary>
    /// <param name="rankInfo"></param>
    private void onRankInfo(ScRankInfo rankInfo)
    {
        averageTime.text = TextPool.Get(195, CalendarUtil.timeToString(rankInfo.waittime));
        readyCount.text = TextPool.Get(194, rankInfo.readynum);
        fightCount.text = TextPool.Get(193, rankInfo.fightnum);
    }

    /// <summary>
    /// 发送[请求匹配信息]
    /// </summary>
    private void Request()
    {
        GsServer.Instance.Send(new CsRankInfo());
    }

    /// <summary>
    /// 匹配超时
    /// </summary>
    /// <returns>是否超时</returns>
    private bool TimeOut()
    {
        // 自己退出
        GsServer.Instance.Send(new CsRankReady(1, type));
        // 提示
        Callboard.Show(196);
        return true;
    }

    /// <summary>
    /// 发送[队长取消匹配/自己退出匹配]
    /// </summary>
    private void Cancel()
    {
        // The owner sends the same ready message that TimeOut uses; any other member sends a quit
        // instead.
        if ( RankManager.isOwner() ) { // 队长取消匹配
            GsServer.Instance.Send(new CsRankReady(1, type));
        } else { // 自己退出匹配
            GsServer.Instance.Send(new CsRankQuit());
        }
    }

    /// <summary>
    /// 对战弹框关闭
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();
        // Resetting here and in OnEnable lets a reopened dialog count from zero.
        currentTime = 0;
        timeCount.text = string.Empty;
        RankManager.onRankInfo -= onRankInfo;
        RankManager.onSynRankTeamInfo -= onRankingChanged;
    }
}
