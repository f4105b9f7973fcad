/*
 * MatchRankItemData is one ranking row. MatchRankItem writes its rank, name, captain and formatted
 * score into labels, and MatchRankMgr is the list that holds these rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchRankItemData
{
    public int rank;
    public int teamid;
    public string name;
    public string captain;
    public int score;
    public int streak;
}

public class MatchRankItem : BaseListItem<MatchRankItemData>
{
    public UILabel Rank;
    public UILabel Name;
    public UILabel Captain;
    public UILabel Score;
    public GameObject streakObj;
    
    protected override IEnumerator RenderTask()
    {
        Rank.text = string.Format("{0}", data.rank);
        Name.text = data.name;
        Captain.text = data.captain;
        Score.text = Formatter.ToMiriade(data.score);
        // The streak marker shows only for a streak of 5 or more.
        streakObj.SetActive(data.streak > 4);
        yield break;
    }
}

public class MatchRankMgr : ListComponent<MatchRankItemData> { }
