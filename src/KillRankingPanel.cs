/*
 * Weekly kill ranking panel built on BaseRankingPanel. RequestRank sends chart request 2 with the
 * current page, or -1 in friend-only mode. Replies come back through UserManager events that are
 * subscribed while the panel is enabled. The full-chart and friend-chart handlers build Ranking
 * rows for FillData, and the player's own summary sets myRank, myPage, the labels and the prize
 * button.
 */
using com.syvanex.chart;
using System;

public class KillRankingPanel : BaseRankingPanel
{
    public UIButton getprizeBtn;
    public UILabel rank;
    public UILabel kills;
    public UILabel userName;
    public UIButton help;

    override protected string getShareStr(int rank)
    {
        return TextPool.Get(208, TextPool.Get(211), rank);
    }

    protected override void RequestRank()
    {
        requesting = true;
        GsServer.Instance.Send(new CsGetChart(2, isFriendOnly ? -1 : curPage));
    }

    public void HandleScFriendWeekKillChart(ScFriendWeekKillChart core)
    {
        requesting = false;
        // A friend reply that arrives after the player has left friend-only mode is dropped, but
        // requesting is still cleared.
        if (!isFriendOnly)
        {
            return;
        }

        Ranking[] ranks = new Ranking[core.data.Count];
        int i = 0;
        foreach (var range in core.data)
        {
            ranks[i++] = new Ranking
            {
                rank = range.position,
                name = range.name,
                score = range.killnum.ToString(),
                roleid = range.roleid
            };
        }

        Array.Sort(ranks);

        // Rounds up to whole pages of 50: 120 friends give (120 + 49) / 50 = 3.
        totalPage = (ranks.Length + pageNum - 1) / pageNum;
        curPage = 0;

        FillData(ranks, totalPage);
    }

    public void HandleScWeekKillChart(ScWeekKillChart core)
    {
        requesting = false;
        // Drops replies for a page other than the one now shown, and any reply while in
        // friend-only mode.
        if (curPage != core.pageindex || isFriendOnly)
        {
            return;
        }

        Ranking[] ranks = new Ranking[core.data.Count];
        int i = 0;
        // The player's own id marks the isMe row that onFindMe scrolls to.
        int roleid = UserManager.GetUserId();
        foreach (WeekKillInfo range in core.data)
        {
            ranks[i++] = new Ranking
            {
                name = range.name,
                rank = range.position,
                score = range.killnum.ToString(),
                roleid = range.roleid,
                isMe = range.roleid == roleid,
            };
        }

        FillData(ranks, core.pages);
    }

    public void HandleScMyWeekKill(ScMyWeekKill core)
    {
        requesting = false;
        myRank = core.position;
        rank.text = TextPool.Get(177, myRank <= 0 ? "-" : core.position.ToString());
        // Unranked players see their locally kept weekly kill count instead of the server value.
        kills.text = TextPool.Get(179, myRank > 0 ? core.killnum : UserManager.fightStat.weekkill);
        // The prize can be claimed only when the player is ranked and reward is 0.
        getprizeBtn.isEnabled = myRank > 0 && core.reward == 0;

        myPage = core.pageindex;
        userName.text = UserManager.userInfo.pro.name;
    }

    public void OnEnable()
    {
        UserManager.onScMyWeekKill += HandleScMyWeekKill;
        UserManager.onScWeekKillChart += HandleScWeekKillChart;
        UserManager.onScFriendWeekKillChart += HandleScFriendWeekKillChart;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        UserManager.onScMyWeekKill -= HandleScMyWeekKill;
        UserManager.onScWeekKillChart -= HandleScWeekKillChart;
        UserManager.onScFriendWeekKillChart -= HandleScFriendWeekKillChart;
    }

    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(getprizeBtn.gameObject).onClick += GetReward;
        UIEventListener.Get(help.gameObject).onClick += OnHelp;
    }

    void GetReward(UnityEngine.GameObject sender)
    {
        GsServer.Instance.Send(new com.syvanex.chart.CsChartReward(2));
        // Disabled at once, so repeated clicks send no more claims until the next summary reply
        // sets the button again.
        getprizeBtn.isEnabled = false;
    }

    void OnHelp(UnityEngine.GameObject sender)
    { 
        HelpDialog.Help(HelpDialog.Type.RankReward);
    }
}
