/*
 * Base for a paged ranking panel. Subclasses supply RequestRank to ask for a page, and their reply
 * handlers pass rows to FillData, which pads them to at least ten rows, renders them through
 * rankListMgr and updates the page label and buttons. The page buttons change curPage and then
 * either request again or, in friend-only mode, cut a slice of friendRanks in RefillFriendsPage.
 * The requesting flag, which subclasses set, blocks most actions. showMe lets onFindMe scroll to
 * the player's row once the next render finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseRankingPanel : IToolbar
{
    /// <summary>
    /// Minimum number of rows FillData shows; a shorter page is padded with blank rows up to this
    /// count.
    /// </summary>
    protected const int CountPerPage = 10;
    /// <summary>
    /// Number of friends per page in friend-only mode; RefillFriendsPage slices friendRanks by this
    /// size.
    /// </summary>
    protected const int pageNum = 50;

    protected int pages;
    protected Ranking[] friendRanks;
    public RankingListMgr rankListMgr;
    public UIButton pageUpBtn;
    public UIButton pageDownBtn;
    public UILabel pageLabel;
    public UIImageButton friendOnlyBtn;
    /// <summary>
    /// Player's own position; zero or less means unranked, and then onShare and onFindMe show
    /// notice 122 instead of acting.
    /// </summary>
    protected int myRank = 0;

    public int totalPage = 0;
    public int curPage = 0;
    protected bool isFriendOnly = false;
    /// <summary>
    /// Set by onFindMe and read by OnRenderFinished, which clears it after one use.
    /// </summary>
    private bool showMe = false;
    protected bool requesting = false;
    /// <summary>
    /// Page holding the player's row, filled in by subclasses and used by onFindMe.
    /// </summary>
    protected int myPage;
    public UIButton share;

    public virtual void OnDimmerShow(bool isShow)
    {

    }

    /// <summary>
    /// Resets paging and mode, so the panel opens again on the first page of the full ranking.
    /// </summary>
    public virtual void OnDisable()
    {
        requesting = false;
        isFriendOnly = false;
        friendOnlyBtn.isPressed = false;
        curPage = totalPage = 0;
        showMe = false;
    }

    /// <summary>
    /// Hooks the page, share and render-finished handlers; the share button stays visible only when
    /// the platform delegate reports sharing as enabled.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(pageUpBtn.gameObject).onClick += onPageUp;
        UIEventListener.Get(pageDownBtn.gameObject).onClick += onPageDown;
        UIEventListener.Get(share.gameObject).onClick += onShare;
        rankListMgr.onFinishedRendered += OnRenderFinished;
        share.gameObject.SetActive(ThirdPartyDelegate.Instance.enableShare());
    }

    abstract protected string getShareStr(int rank);

    void onShare(GameObject go)
    {
        if (myRank <= 0)
        {
            Callboard.Show(122);
        }
        else
        {
            ThirdPartyDelegate.Instance.ShareScreen(getShareStr(myRank));                    
        }
    }

    void OnRenderFinished()
    {
        if (showMe)
        {
            // Every row marked isMe gets a ScrollTo call, so if several match, the last one wins.
            for (int i = 0, imax = rankListMgr.dataArray.size; i < imax; ++i)
            {
                if (rankListMgr.dataArray.buffer[i].isMe)
                {
                    rankListMgr.ScrollTo(i);
                }
            }
            showMe = false;
        }
        else
        {
            // Without a pending find-me, every finished render scrolls the list back to the top.
            rankListMgr.ScrollTo(0);
        }
    }

    void onPageUp(GameObject sender)
    {
        // A click is blocked only when a request is pending and the list is refreshing at the same
        // time.
        if (requesting && rankListMgr.refreshing)
        {
            return;
        }

        // curPage changes before the request is sent, because the subclass's RequestRank reads it
        // to choose the page.
        curPage--;

        if (isFriendOnly)
        {
            if (friendRanks != null)
            {
                RefillFriendsPage();
            }
        }
        else
        {
            RequestRank();
        }
    }

    void onPageDown(GameObject sender)
    {
        if (requesting && rankListMgr.refreshing)
        {
            return;
        }

        curPage++;

        if (isFriendOnly)
        {
            if (friendRanks != null)
            {
                RefillFriendsPage();
            }
        }
        else
        {
            RequestRank();
        }
    }

    public virtual void OnShow()
    {
        RequestRank();
    }

    protected void RefreshPageInfo(int curPage, int totalPage)
    {
        pageUpBtn.isEnabled = curPage != 0;
        // The shown page is one-based and clamped to the total. curPage 0 of 3 pages reads 1/3,
        // with up disabled and down enabled. With zero pages and curPage 0 it reads 0/0 and both
        // buttons are off.
        int r = curPage + 1;
        if (r > totalPage)
        {
            r = totalPage;
        }

        pageDownBtn.isEnabled = r < totalPage;
        pageLabel.text = string.Format("{0}/{1}", r, totalPage);
    }

    protected void FillData(IEnumerable<Ranking> ranks, int pages)
    {
        this.pages = pages;
        // Clears the list and stops any render still running before the new rows are set.
        rankListMgr.Reset(true);
		rankListMgr.StopAllCoroutines();

        List<Ranking> rks = new List<Ranking>();
        int cnt = 0;
        int maxrank = 0;
        int sames = 0;
        // Tracks the highest rank and how many later rows tie with it, so the padding ranks
        // continue after the ties.
        foreach (var rank in ranks)
        {
            ++cnt;
            rks.Add(rank);
            if (rank.rank > maxrank)
            {
                maxrank = rank.rank;
                sames = 0;
            }
            else if (rank.rank == maxrank)
            {
                ++sames;
            }
        }

        if (sames > 0)
        {
            maxrank += sames;
        }

        // Example: ranks 1, 2, 3, 3 give cnt 4, maxrank 3 and sames 1, so maxrank becomes 4 and
        // six blank rows get ranks 5 to 10. Blank rows carry roleid -1, which onAddFriend and
        // onCheckEquip ignore.
        if (cnt < CountPerPage)
        {
            for (int i = cnt; i < CountPerPage; ++i)
            {
                rks.Add(
                    new Ranking
                    {
                        rank = maxrank + 1 + i - cnt,
                        name = string.Empty, 
                        score = string.Empty,
                        roleid = -1,
                    });
            }
        }

        rankListMgr.SetDataSouce(rks);
        rankListMgr.StartCoroutine(rankListMgr.RenderTask());

        // The total is stored before the label is refreshed, so the page buttons use the new
        // value.
        totalPage = pages;
        RefreshPageInfo(curPage, totalPage);
    }

    protected void RefillFriendsPage()
    {
        if (friendRanks == null)
        {
            return;
        }

        // Example: 120 friends on curPage 2 give s 100 and cnt 20, so rows 100 to 119 are shown.
        int s = curPage * pageNum;
        int cnt = Math.Min(pageNum, friendRanks.Length - s);
        Ranking[] rs = new Ranking[cnt];
        int k = s;
        for (int i = 0; i < cnt; ++i)
        {
            rs[i] = friendRanks[k];
            ++k;
        }

        // Reuses the page count stored by the last FillData call.
        FillData(rs, pages);
    }

    protected void onOnlyFriend()
    {
        if (requesting)
        {
            return;
        }
        // Toggling the mode starts over through RequestRank, and the button state follows the
        // flag.
        isFriendOnly = !isFriendOnly;
        friendOnlyBtn.isPressed = isFriendOnly;
        RequestRank();
    }

    abstract protected void RequestRank();

    public void onAddFriend()
    {
        if (rankListMgr.selectedData == null)
        {
            return;
        }

        // Blank padding rows have roleid -1 and are skipped here.
        int roleid = rankListMgr.selectedData.roleid;
        if (roleid < 0)
        {
            return;
        }

        if (FriendManager.isFriend(roleid))
        {
            Callboard.Show(32);
            return;
        }

        FriendManager.Request(roleid);
    }

    public void onCheckEquip()
    {
        if (rankListMgr.selectedData == null)
        {
            return;
        }

        int roleid = rankListMgr.selectedData.roleid;
        if (roleid < 0)
        {
            return;
        }

        ViewManager.View(roleid);
    }

    public void onCheckTop()
    {
        if (requesting)
        {
            return;
        }

        // Jumps to the first page in either mode.
        curPage = 0;
        if (isFriendOnly)
        {
            RefillFriendsPage();
        }
        else
        {
            RequestRank();
        }
    }

    public void onFindMe()
    {
        // Find-me works only on the full ranking, not in friend-only mode.
        if (isFriendOnly)
        {
            return;
        }

        if (requesting)
        {
            return;
        }

        if (myRank <= 0)
        {
            Callboard.Show(122);
            return;
        }

        // myPage comes from the subclass. showMe is set so that OnRenderFinished scrolls to the
        // isMe row the next time the list finishes rendering.
        curPage = myPage;
        RequestRank();
        showMe = true;
    }

    public override void OnPressed(GameObject sender)
    {
        var btn = sender.GetComponent<UIImageButton>();
        // Only an unpressed button triggers OnAction, so clicking a button that is already pressed
        // does nothing.
        if (!btn.isPressed)
        {
            OnAction(sender);
        }
    }
}
