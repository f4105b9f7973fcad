/*
 * Drives the form for creating a match team, keeping its inputs and member slots in step with the
 * shared create state in MatchManager. Each edit in the name, QQ, phone and WeChat fields is
 * written into MatchManager.CreateDetail. Changes announced by MatchManager are pushed back into
 * the fields and slots. OnEnable draws the current state before it subscribes to MatchManager's
 * events, and OnDisable wipes that state and unsubscribes. Confirm checks the inputs and the
 * member count, then calls MatchManager.CreateTeam. A CreateSuccess event hides the form and loads
 * the match window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.society;

public class MatchCreateTeam : CloseForm 
{
    public UIInput inputName;
    public UIInput inputQQ;
    public UIInput inputPhone;
    public UIInput inputWC;
    public MatchCommonMember[] members;

    public GameObject confirm;

    UIInputChange nameChange;
    UIInputChange qqChange;
    UIInputChange phoneChange;

    public override void Awake()
    {
        base.Awake();
        // Awake runs once per instance, so every handler and UIInputChange component is attached
        // once, not on each enable.
        UIEventListener.Get(confirm).onClick += OnConfirm;
        for (int i = 0; i < members.Length; i++)
        {
            UIEventListener.Get(members[i].gameObject).onClick += OnMember;
        }
        nameChange = inputName.gameObject.AddComponent<UIInputChange>();
        qqChange = inputQQ.gameObject.AddComponent<UIInputChange>();
        phoneChange = inputPhone.gameObject.AddComponent<UIInputChange>();
        nameChange.Changed += OnNameChanged;
        qqChange.Changed += OnQQChanged;
        phoneChange.Changed += OnPhoneChanged;
        inputWC.gameObject.AddComponent<UIInputChange>().Changed += OnWCChanged;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        OnInfoChanged();
        // The form is drawn from the current state before subscribing, so it is correct even if no
        // change event arrives later.
        OnMemberChanged();
        MatchManager.CreateInfoChanged += OnInfoChanged;
        MatchManager.MemberChanged += OnMemberChanged;
        MatchManager.CreateSuccess += OnCreateSuccess;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        // Leaving the form discards the pending create data and blanks every field and slot, so
        // the next open starts empty.
        MatchManager.ClearCreate();

        inputName.text = string.Empty;
        inputQQ.text = string.Empty;
        inputPhone.text = string.Empty;
        inputWC.text = string.Empty;
        for (int i = 0; i < members.Length; i++)
        {
            members[i].Clear();
        }

        MatchManager.CreateInfoChanged -= OnInfoChanged;
        MatchManager.MemberChanged -= OnMemberChanged;
        MatchManager.CreateSuccess -= OnCreateSuccess;
    }

    protected override void OnClose(GameObject go)
    {
        base.OnClose(go);
        MatchManager.Leave(LeagueMemberType.Other);
    }

    void OnNameChanged(string src)
    {
        // Returns early when the text already matches, so no write happens for an unchanged value;
        // OnQQChanged and OnPhoneChanged do the same.
        if (MatchManager.CreateDetail.name.Equals(src))
            return;
        MatchManager.CreateDetail.name = src;
    }

    void OnQQChanged(string src)
    {
        if (MatchManager.CreateDetail.qq.Equals(src))
            return;
        MatchManager.CreateDetail.qq = src;
    }

    void OnPhoneChanged(string src)
    {
        if (MatchManager.CreateDetail.phone.Equals(src))
            return;
        MatchManager.CreateDetail.phone = src;
    }

    void OnWCChanged(string src)
    {
        // Unlike the other fields, the WeChat value is written on every change without comparing
        // it first.
        MatchManager.CreateDetail.wechat = src;
    }

    /// <summary>
    /// The checks run in order and only the first failure is shown, each with its own message.
    /// Name, QQ and phone are required, and the name may hold at most six characters, so "ABCDEFG"
    /// (7) is rejected. The phone must pass Formatter.IsPhone. CreateMember must hold at least four
    /// entries, and this count includes the first list node, which OnMemberChanged does not put in
    /// a slot.
    /// </summary>
    void OnConfirm(GameObject go)
    {
        if (string.IsNullOrEmpty(inputName.text) || string.IsNullOrEmpty(inputQQ.text) || string.IsNullOrEmpty(inputPhone.text))
        {
            Callboard.Show(765);
            return;
        }

        if (inputName.text.Length > 6)
        {
            Callboard.Show(804);
            return;
        }

        if (!Formatter.IsPhone(inputPhone.text))
        {
            Callboard.Show(665);
            return;
        }

        if (MatchManager.CreateMember.Count < 4)
        {
            Callboard.Show(30040);
            return;
        }
        MatchManager.CreateTeam();        
    }

    void OnMember(GameObject go)
    {
        MatchCommonMember member = go.GetComponent<MatchCommonMember>();
        if (member != null)
        {
            // A filled slot has a positive RoleId and ignores clicks; only an empty slot opens the
            // invite dialog.
            if (member.RoleId > 0)
                return;

            GiftPersonDialog.Show(GiftPersonDialog.Style.Invite_Match_Create);
        }
    }

    void OnInfoChanged()
    {
        LeagueTeamDetail detail = MatchManager.CreateDetail;
        inputName.text = detail.name;
        inputQQ.text = detail.qq;
        inputPhone.text = detail.phone;
        inputWC.text = detail.wechat;
    }

    /// <summary>
    /// Starts from First and renders only the nodes after it, so the list must have a first node.
    /// Slots are filled in list order and the loop stops once idx reaches members.Length. Any
    /// leftover slots are cleared. Example: three nodes and four slots puts nodes two and three in
    /// slots 0 and 1 and clears slots 2 and 3.
    /// </summary>
    void OnMemberChanged()
    {
        LinkedList<LeagueMemberInfo> memberList = MatchManager.CreateMember;

        int idx = 0;
        LinkedListNode<LeagueMemberInfo> nextNode = memberList.First;
        while (nextNode.Next != null)
        {
            LeagueMemberInfo unit  = (nextNode = nextNode.Next).Value;
            members[idx++].Render(unit);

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
