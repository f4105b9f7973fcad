/*
 * Shows one season's final result from MatchManager.Famer: the first two teams, the final date,
 * the score and a list of the other recorded teams. If no Famer is cached, OnShow requests one for
 * LeagueStatus.historyseasonnum, and FamerNotify redraws the panel when it arrives. A filter panel
 * slides out to list past seasons. That list is filled only after the forward slide finishes, and
 * is stopped and reset when the panel slides back. Disabling the panel clears MatchManager.Famer,
 * so the next show requests it again.
 */
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.society;

public class MatchHallPanel : MonoBehaviour 
{
    public UILabel firstTeam;
    public GameObject firstMember;
    public UILabel secondTeam;
    public GameObject secondMember;
    public UILabel date;
    public UILabel result;
    public MatchSeasonMgr seasons;
    public MatchEnterMgr enters;
    public GameObject filterControl;
    public TweenTransform tweenPanel;

    protected void Awake()
    {
        UIEventListener.Get(filterControl).onClick += OnFilterControl;
        UIEventListener.Get(firstMember).onClick += OnFirst;
        UIEventListener.Get(secondMember).onClick += OnSecond;
    }

    protected void OnEnable()
    {
        // Sliding the filter in and drawing placeholders happens before subscribing, so stale data
        // is not shown while a request is pending.
        TweenOut();
        Clear();
        MatchManager.FamerNotify += OnFamerNotify;
        // The season filter is offered only when at least one past season exists.
        filterControl.SetActive(MatchManager.LeagueStatus.historyseasonnum > 0);
    }

    protected void OnDisable()
    {
        // Dropping the cached result makes the next OnShow fetch fresh data.
        MatchManager.Famer = null;
        MatchManager.FamerNotify -= OnFamerNotify;
    }

    public void OnShow()
    {
        ScLeagueFamer famer = MatchManager.Famer;
        if (famer != null)
        {
            UpdateFamer(famer);
        }
        else
        {
            MatchManager.RequestFamer(MatchManager.LeagueStatus.historyseasonnum);
        }
    
    }

    void Clear()
    {
        secondTeam.text = firstTeam.text = TextPool.GetConcept(147);
        date.text = TextPool.GetConcept(141);
        result.text = TextPool.GetConcept(144);
    }

    void UpdateFamer(ScLeagueFamer famer)
    {
        date.text = string.Format("{0}\n{1}", TextPool.GetConcept(141), Formatter.ToDayDate(famer.finalfighttime));

        // Builds the score as first wins, a colon, then second wins; for example 3 and 1 gives
        // "3:1".
        string score = string.Format("{0}:{1}", famer.firstwin, famer.secondwin);
        result.text = string.Format("{0}\n{1}", TextPool.GetConcept(144), score);

        List<MatchEnterItemData> source = new List<MatchEnterItemData>();

        LinkedListNode<LeagueRecordInfo> nextNode = famer.teamrecords.First;
        // With no records both team names show the placeholder and the enter list is left as it
        // was.
        if (nextNode == null)
        {
            firstTeam.text = secondTeam.text = TextPool.Get(147);
            return;
        }
         
        firstTeam.text = nextNode.Value.name;
        nextNode = nextNode.Next;
        secondTeam.text = nextNode != null ? nextNode.Value.name : TextPool.Get(147);
        
        // With only one record the enter list is also left as it was, since the list is filled and
        // rendered only when a second record exists.
        if (nextNode != null)
        {
            // Entries from the third record on get rank 2, 3, 4 and so on, matching the 0 and 1
            // used by OnFirst and OnSecond. season is set to the shown season.
            int idx = 2;
            while (nextNode.Next != null)
            {
                nextNode = nextNode.Next;
                LeagueRecordInfo unit = nextNode.Value;
                source.Add(new MatchEnterItemData() { rank = idx, name = unit.name, season = famer.seasonnum });
                idx++;
            }

            enters.SetDataSouce(source);
            StartCoroutine(enters.RenderTask());
        }
    }

    void OnFilterControl(GameObject go)
    {
        // Clicks are ignored while the tween is running. Otherwise a panel that is out slides back
        // in, and a panel that is in slides out.
        if (tweenPanel.enabled)
            return;

        if (tweenPanel.isForward)
        {
            TweenOut();
        }
        else
        {
            TweenPlay(true);
        }        
    }

    void OnFamerNotify()
    {
        UpdateFamer(MatchManager.Famer);
    }

    void OnFirst(GameObject go)
    {
        ScLeagueFamer famer = MatchManager.Famer;
        if (famer != null)
        {
            MatchManager.ViewTeamMember(famer.seasonnum, 0);
        }
    }

    void OnSecond(GameObject go)
    {
        ScLeagueFamer famer = MatchManager.Famer;
        if (famer != null)
        {
            MatchManager.ViewTeamMember(famer.seasonnum, 1);
        }
    }

    void TweenPlay(bool forward)
    {
        tweenPanel.onFinished += OnFinished;
        tweenPanel.Play(forward);
    }

    /// <summary>
    /// After a forward play, builds the season list from newest to oldest; historyseasonnum 3 gives
    /// 3, 2, 1. Season 0 is never listed.
    /// </summary>
    void OnFinished(UITweener tweener)
    {
        tweener.onFinished -= OnFinished;

        if (tweener.isForward)
        {
            List<MatchSeasonItemData> seasonList = new List<MatchSeasonItemData>();
            for (int i = MatchManager.LeagueStatus.historyseasonnum; i > 0; i--)
            {
                seasonList.Add(new MatchSeasonItemData() { idx = i });
            }

            seasons.SetDataSouce(seasonList);
            StartCoroutine(seasons.RenderTask());
        }
    }

    void TweenOut()
    {
        // Pending renders are stopped and the list is reset before the panel slides away, so no
        // list work continues while it is hidden.
        seasons.StopAllCoroutines();
        seasons.Reset(true);
        TweenPlay(false);
    }
}
