/*
 * Shows a read-only view of the team being created: a name label, a captain slot and member slots,
 * all refreshed from MatchManager's create events. It subscribes and unsubscribes in the same
 * order as MatchCreateTeam, but leaving the view keeps the create state rather than clearing it.
 */
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.society;

public class MatchCreateView : CloseForm
{
    public UILabel labelName;
    public MatchCommonMember captain;
    public MatchCommonMember[] members;

    protected override void OnClose(GameObject go)
    {
        base.OnClose(go);
        MatchManager.Leave(LeagueMemberType.Other);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        OnInfoChanged();
        OnMemberChanged();
        MatchManager.CreateInfoChanged += OnInfoChanged;
        MatchManager.MemberChanged += OnMemberChanged;
        MatchManager.CreateSuccess += OnCreateSuccess;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        MatchManager.CreateInfoChanged -= OnInfoChanged;
        MatchManager.MemberChanged -= OnMemberChanged;
        MatchManager.CreateSuccess -= OnCreateSuccess;
    }

    void OnInfoChanged()
    {
        labelName.text = MatchManager.CreateDetail.name;
    }

    /// <summary>
    /// The first node always goes to the captain slot, so the list must not be empty. Later nodes
    /// fill members in order until the slots run out, and the unused slots are cleared. Example:
    /// one node leaves every member slot cleared.
    /// </summary>
    void OnMemberChanged()
    {
        LinkedList<LeagueMemberInfo> memberList = MatchManager.CreateMember;

        int idx = 0;
        LinkedListNode<LeagueMemberInfo> nextNode = memberList.First;
        captain.Render(nextNode.Value);
        nextNode = nextNode.Next;
        while (nextNode != null)
        {
            members[idx++].Render(nextNode.Value);
            nextNode = nextNode.Next;
            if (idx > members.Length - 1)
                break;
        }

        while (idx < members.Length)
        {
            members[idx++].Clear();
        }
    }

    void OnCreateSuccess()
    {
        FormMgr.Hide(this);
        WindowMgr.LoadWindow("MatchWindow");
    }
}
