/*
 * Shows the player-level leaderboard: it asks the game server for one page of the world chart, or
 * for the whole friends chart, and turns each received role entry into a Ranking row. The rows go
 * to FillData from BaseRankingPanel. Server replies come in through three UserManager events that
 * are subscribed in OnEnable and removed in OnDisable, and each reply clears the shared requesting
 * flag. OnShow separately loads the player's level icon, title and level number from the local
 * profile.
 */
using com.syvanex.chart;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelRankingPanel : BaseRankingPanel
{
    public UILabel rank; //我的等级排名
    public UITexture icon; //等级图标
    public UILabel levelName; //头衔名称
    public UILabel levelDigit; //数字等级
    public UILabel userName; //用户名

    public void OnEnable()
    {
        UserManager.onScFriendRoleRankChart += HandleScFriendRoleRankChart;
        UserManager.onScRoleRankChart += HandleScWeekKillChart;
        UserManager.onScMyRoleRank += HandleScMyRoleRank;

    }

    public override void OnDisable()
    {
        base.OnDisable();

        UserManager.onScFriendRoleRankChart -= HandleScFriendRoleRankChart;
        UserManager.onScRoleRankChart -= HandleScWeekKillChart;
        UserManager.onScMyRoleRank -= HandleScMyRoleRank;
    }

    protected override string getShareStr(int rank)
    {
        return TextPool.Get(208, TextPool.Get(209), rank);
    }

    protected override void RequestRank()
    {
        requesting = true;
        // Page index -1 asks for the whole friends chart; otherwise curPage selects which world
        // page to fetch.
        GsServer.Instance.Send(new CsGetChart(CsGetChart.Type.Rank, isFriendOnly ? -1 : curPage));
    }

    public void HandleScFriendRoleRankChart(ScFriendRoleRankChart core)
    {
        requesting = false;
        // Friends replies are ignored once the panel has switched back to the world chart.
        if (!isFriendOnly)
            return;
        Ranking[] list = new Ranking[core.data.Count];
        int i = 0;
        foreach (RoleRankInfo info in core.data)
        {
            list[i++] = new Ranking
            {
                rank = info.position,
                name = info.name,
                score = info.rank.ToString(),
                roleid = info.roleid,
            };
        }
        // The friends chart arrives whole, so it is sorted by position here and split into pages
        // of 50 locally: 120 entries give (120 + 49) / 50 = 3 pages, and no entries give 0.
        Array.Sort(list);
        totalPage = (list.Length + 50 - 1)/50;
        curPage = 0;
        FillData(list,totalPage);
    }

    public void HandleScWeekKillChart(ScRoleRankChart core)
    {
        requesting = false;
        // A reply for a page other than the one now shown, or one arriving in friends mode, is
        // stale and dropped.
        if (curPage != core.pageindex || isFriendOnly)
            return;
        Ranking[] list = new Ranking[core.data.Count];
        int i = 0;
        int meId = UserManager.GetUserId();
        foreach (RoleRankInfo info in core.data)
        {
            list[i++] = new Ranking
            {
                name = info.name,
                rank = info.position,
                score = info.rank.ToString(),
                roleid = info.roleid,
                isMe = info.roleid == meId
            };
        }
        FillData(list, core.pages);
        userName.text = UserManager.userInfo.pro.name;
    }

    public void HandleScMyRoleRank(ScMyRoleRank core)
    {
        requesting = false;
        myRank = core.position;
        // A position of zero or less means the player is unranked, and it is shown as a dash.
        rank.text = TextPool.Get(177, myRank > 0 ? myRank.ToString() : "-");
        myPage = core.pageindex;
    }

    public override void OnShow()
    {
        base.OnShow();
        StartCoroutine(ShowLevelInfo());
    }

    IEnumerator ShowLevelInfo()
    {
        int level = UserManager.userInfo.pro.rank;
        string rankPath = CsRankMgr.instance.getRankIconPath(level);
        yield return WindowMgr.current.loader.Load(rankPath);
        Texture2D texture = AssetLoader.getResource<Texture2D>(rankPath);
        icon.mainTexture = texture;
        userName.text = UserManager.userInfo.pro.name;
        levelName.text = string.Format("{0}  {1}", TextPool.GetConcept(86), CsRankMgr.instance.getRank(level).rankName);
        levelDigit.lineWidth = 0;
        levelDigit.text = string.Format("{0}  LV.{1}", TextPool.GetConcept(85), level);
    }
}
