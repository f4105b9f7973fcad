/*
 * A dialog that views another team from MatchManager.CurrentDetail. It fills labels with the team
 * name, creation date, captain, points and member count against capacity. It also copies each
 * member into a MatchCheckMemberData for the member list. Each list item shows a name, a captain
 * marker and a rank icon loaded asynchronously, with buttons that send a friend request or view
 * the member. Disabling blanks the labels and calls MatchManager.ViewTeamEnd.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

using UnityEngine;

/// <summary>
/// A flat row for the member list, holding only the role id, name and rank copied from the team
/// detail.
/// </summary>
public class MatchCheckMemberData {

    public int roleid;
    public string name;
    public int rank;
}

public class MatchCheckTeam : CloseDialog {

    public UILabel Name;
    public UILabel Date;
    public UILabel Captain;
    public UILabel Score;
    public UILabel Person;
    public MatchCheckMemberMgr members;

    public override void OnDisable() {
        base.OnDisable();
        Name.text = string.Empty;
        Date.text = string.Empty;
        Captain.text = string.Empty;
        Score.text = string.Empty;
        Person.text = string.Empty;
        MatchManager.ViewTeamEnd();
    }

    public void OnShowDialog () {
        // ensure callback is not wrong
        var detail = MatchManager.CurrentDetail;
        // Without a current detail the dialog hides at once and shows nothing.
        if (detail == null) {
            DialogMgr.Hide(this);
            return;
        }

        Name.text = detail.detail.name;
        Date.text = Formatter.ToDayDate(CalendarUtil.timeToServer(detail.createtime));
        // The captain label uses whichever member is first in the members list.
        Captain.text = detail.members.First.Value.name;
        // Invariant culture keeps the score free of locale-specific formatting.
        Score.text = detail.point.ToString(CultureInfo.InvariantCulture);
        // For example, 3 members with capacity 5 display as "3/5".
        Person.text = string.Format("{0}/{1}", detail.members.Count, detail.capacity);

        LinkedList<MatchCheckMemberData> list = new LinkedList<MatchCheckMemberData>();
        foreach (var member in detail.members) {
            list.AddLast(new MatchCheckMemberData{ roleid = member.id, rank = member.rank, name = member.name });
        }

        members.SetDataSouce(list);
        StartCoroutine(members.RenderTask());
    }
}


public class MatchCheckMemberItem : BaseListItem<MatchCheckMemberData> {

    public UILabel Name;
    public UITexture Rank;
    public GameObject Captain;
    public GameObject friend;
    public GameObject view;

    public override void Awake() {
        base.Awake();
        UIEventListener.Get(friend).onClick += OnFriend;
        UIEventListener.Get(view).onClick += OnView;
    }

    protected override IEnumerator RenderTask() {

        Name.text = data.name;
        // The captain marker comes from MatchManager.IsCaptain for this role id, not from the
        // member's position in the list.
        Captain.SetActive(MatchManager.IsCaptain(data.roleid));

        string path = CsRankMgr.instance.getRankIconPath(data.rank);
        var loader = WindowMgr.current.loader;
        // The rank texture is assigned only after the loader finishes, so the icon appears a
        // little after the name.
        yield return loader.Load(path);
        Rank.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }

    private void OnFriend(GameObject go) {
        FriendManager.Request(data.roleid);
    }

    private void OnView(GameObject go) {
        ViewManager.View(data.roleid);
    }
}

/// <summary>
/// This non-generic subclass lets the member list be attached to a Unity object as a component.
/// </summary>
public class MatchCheckMemberMgr : ListComponent<MatchCheckMemberData> {

}
