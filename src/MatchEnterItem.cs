/*
 * MatchEnterItemData names a team by season and rank. The list item shows its name and, when its
 * check object is clicked, asks MatchManager.ViewTeamMember for that season and rank.
 * MatchEnterMgr is the list that holds these items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchEnterItemData
{
    public int season;
    public int rank;
    public string name;
}

public class MatchEnterItem : BaseListItem<MatchEnterItemData>
{
    public UILabel title;
    public GameObject check;

    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(check).onClick += OnCheck;
    }

    protected override IEnumerator RenderTask()
    {
        title.text = data.name;
        yield break;
    }

    /// <summary>
    /// Uses the rank stored in the item, which MatchHallPanel numbers from 2.
    /// </summary>
    void OnCheck(GameObject go)
    {
        MatchManager.ViewTeamMember(data.season, data.rank);
    }
}

public class MatchEnterMgr : ListComponent<MatchEnterItemData> 
{
    
}
