/*
 * Shows the team ranking in pages of NumPerPage entries that are requested from MatchManager. Each
 * change of curPage goes through RequestPage, which updates the pager and asks for the page. The
 * data comes back through PageChanged and is turned into numbered rows, rendered, and then
 * optionally highlighted and scrolled to. A search name set in MatchManager lets a returned page
 * replace the current one and selects the row with that name. The champion button instead jumps to
 * the first page and selects rank 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.society;

public class MatchRankPanel : MonoBehaviour 
{
    const int NumPerPage = 20;
    public GameObject myteam;
    public GameObject champion;
    public GameObject search;
    public GameObject note;
    public MatchRankMgr ranks;
    public UIImageButton prev;
    public UIImageButton next;
    public UILabel pageInfo;
    public GameObject pageObj;
    /// <summary>
    /// Zero-based; the pager label shows curPage + 1.
    /// </summary>
    int curPage = 0;
    /// <summary>
    /// Set by the champion button; tells the next render to select the rank 1 row.
    /// </summary>
    bool findTop = false;

    public void Awake()
    {
        UIEventListener.Get(prev.gameObject).onClick += OnPrev;
        UIEventListener.Get(next.gameObject).onClick += OnNext;
        UIEventListener.Get(pageObj).onClick += OnPage;
        UIEventListener.Get(myteam).onClick += OnMyTeam;
        UIEventListener.Get(champion).onClick += OnChampion;
        UIEventListener.Get(search).onClick += OnSearch;
        UIEventListener.Get(note).onClick += OnNote;
    }

    public void OnShow()
    {
        curPage = 0;
        RequestPage();
    }

    void RequestPage(bool toTop = false)
    {
        UpdateTab();
        findTop = toTop;
        MatchManager.RequestPage(curPage);
    }

    void UpdateTab()
    {
        prev.isEnabled = curPage > 0;
        // Next is enabled only when a later page exists. Example: PageTotal 5 and curPage 4
        // disables it, and the label reads "5/5".
        next.isEnabled = MatchManager.PageTotal > 0 && curPage < MatchManager.PageTotal - 1;
        pageInfo.text = string.Format("{0}/{1}", curPage + 1, MatchManager.PageTotal);
    }

    protected void OnEnable()
    {
        MatchManager.PageChanged += OnPageChanged;
    }

    protected void OnDisable()
    {
        findTop = false;
        MatchManager.PageChanged -= OnPageChanged;
    }

    void OnPageChanged()
    {
        // Without a search, a reply for a different page is dropped. With a search name, the
        // returned PageIndex is adopted, so a search can move the panel to any page.
        if (string.IsNullOrEmpty(MatchManager.SearchName) && MatchManager.PageIndex != curPage)
            return;

        curPage = MatchManager.PageIndex;
        UpdatePage();
    }

    void UpdatePage()
    {
        UpdateTab();

        LinkedList<LeagueChartSimpleInfo> page = MatchManager.Page;
        List<MatchRankItemData> datas = new List<MatchRankItemData>();
        // Ranks continue across pages: page index 2 starts at 2 * 20 + 1 = 41.
        int idx = curPage * NumPerPage + 1;
        foreach (LeagueChartSimpleInfo info in page)
        {
            datas.Add(ToRankItemData(idx++, info));
        }
        StartCoroutine(RenderTask(datas));
    }

    static MatchRankItemData ToRankItemData(int idx, LeagueChartSimpleInfo info)
    {
        return new MatchRankItemData()
        {
            rank = idx,
            teamid=info.id, captain = info.captain, name = info.name, score = info.point,
            streak = info.streak
        };
    }

    IEnumerator RenderTask(List<MatchRankItemData> datas)
    {
        MatchRankItemData selected = null;
        int index = 0;
        // With a search name, index counts rows until the matching name, or ends at the row count
        // if none matches. With findTop, only a rank below 2 is selected, which can only be rank 1
        // on the first page, and index stays 0.
        string teamName = MatchManager.SearchName;
        if (!string.IsNullOrEmpty(teamName))
        {
            foreach (MatchRankItemData source in datas)
            {
                if (source.name.Equals(teamName))
                {
                    selected = source;
                    break;
                }
                index++;
            }
        }
        else if (findTop)
        {
            foreach (MatchRankItemData source in datas)
            {
                if (source.rank < 2)
                {
                    selected = source;
                    break;
                }
            }
        }
        ranks.SetDataSouce(datas);
        yield return StartCoroutine(ranks.RenderTask());

        if (selected != null)
            ranks.SetSelectedItem(selected);

        // Scrolls to two rows above the found row, clamped to 0–12. Example: a match at index 10
        // scrolls to 8; no match on a full page (index 20) scrolls to 12.
        ranks.ScrollTo(Mathf.Clamp(index - 2, 0, 12));
    }

    void OnPrev(GameObject go)
    {
        // Only the pager buttons' enabled state, set in UpdateTab, keeps curPage inside the valid
        // range here and in OnNext.
        curPage--;
        RequestPage();
    }

    void OnNext(GameObject go)
    {
        curPage++;
        RequestPage();
    }

    void OnPage(GameObject go)
    {
        InputModal inputModal = (InputModal)ModalMgr.Load("Input");
        if (inputModal != null)
        {
            inputModal.SetInput(TextPool.Get(663), TextPool.Get(664, MatchManager.PageTotal));
            inputModal.Confirm = OnPageConfim;
        }
    }

    /// <summary>
    /// The user types a one-based page, accepted from 1 to PageTotal; "3" sets curPage to 2.
    /// Choosing the page already shown sends no request, and any other input shows notice 665.
    /// </summary>
    void OnPageConfim(string pages)
    {
        int page;
        if (int.TryParse(pages, out page) && page > 0 && page <= MatchManager.PageTotal)
        {
            if (curPage != page - 1)
            {
                curPage = page - 1;
                RequestPage();
            }
            return;
        }
        Callboard.Show(665);
    }

    void OnMyTeam(GameObject go)
    {
        string teamName = MatchManager.TeamName;
		// Without a team name, notice 769 is shown and no request is sent.
		if (string.IsNullOrEmpty(teamName))
        {
			Callboard.Show (769);
			return;
		}
        MatchManager.GetPageByName(teamName);
    }

    void OnChampion(GameObject go)
    {
        // Always returns to the first page and sets findTop so rank 1 is selected.
        curPage = 0;
        RequestPage(true);
    }

    void OnSearch(GameObject go)
    {
        // findTop is cleared so a search result is not replaced by a champion highlight.
        findTop = false;
        SearchClanModal.Show(SearchClanModal.Type.Match);
    }

    void OnNote(GameObject go)
    {
        HelpDialog.Help(HelpDialog.Type.Match);
    }
}
