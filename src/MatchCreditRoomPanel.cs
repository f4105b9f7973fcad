/*
 * Fills the credit room's score and remaining labels and renders player slots one after another.
 * OnShow sets the labels and starts the render coroutine. The invite button opens the room invite
 * dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchCreditRoomPanel : MonoBehaviour 
{
    public UILabel score;
    public UILabel remain;

    public GameObject invite;
    public GameObject ready;
    public MatchCreditMember[] members;

    protected void Awake()
    {
        UIEventListener.Get(invite).onClick += OnInvite;
        UIEventListener.Get(ready).onClick += OnReady;
    }

    void OnInvite(GameObject go)
    {
        GiftPersonDialog.Show(GiftPersonDialog.Style.Invite_Match_Room);
    }

    void OnReady(GameObject go)
    {

    }

    public void OnShow()
    {
        
        // Random.Range with ints excludes its upper bound, so the score falls in 1000–1999 and the
        // remaining count in 0–4.
        score.text = string.Format("{0} {1}", TextPool.GetConcept(138), UnityEngine.Random.Range(1000, 2000));
        remain.text = TextPool.Get(561, new object[] { UnityEngine.Random.Range(0, 5) });     
        StartCoroutine(RenderTask());
    }

    IEnumerator RenderTask()
    {
        List<MatchPlayerInfo> players = new List<MatchPlayerInfo>();
        int i = 0;
        // Each slot finishes rendering before the next starts, because the nested coroutine is
        // yielded. Slots past the player count are cleared.
        foreach (MatchPlayerInfo playerInfo in players)
        {
            MatchCreditMember member = members[i++];
            member.Data = playerInfo;
            yield return StartCoroutine(member.Render());
        }

        while (i < members.Length)
        {
            members[i++].Clear();
        }
    }
}
