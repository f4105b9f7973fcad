/*
 * Dialog that lists people either to receive a gift or to be invited to a room, rank team or
 * match, depending on the static style set by Show. OnEnable uses the style to choose between the
 * present and invite buttons and the starting tab, then packs the visible tabs into the saved
 * slots. Switch builds the list from friends, match members or online society roles. In Present
 * style the members tab instead requests server pages, and OnPageChanged fills the list when the
 * matching page arrives. Invites are throttled per role through a static timestamp table that
 * every dialog instance shares.
 */
using com.syvanex.shop;
using com.syvanex.society;
using com.syvanex.user;
using System.Collections.Generic;
using UnityEngine;

public class GiftPersonDialog : Dialog
{
    public UIImageButton friends;
    public UIImageButton members;
    public GiftPersonList personList;
    public GameObject present;
    public GameObject invite;
    public GameObject cancel;
    public GameObject pages;
    public GameObject prev;
    public GameObject next;
    public UILabel pageInfo;

    /// <summary>
    /// Static, so Show can set it before the dialog loads, and it keeps its value between openings.
    /// </summary>
    [HideInInspector]
    public static Style style = Style.Present;

    private int curPage;

    /// <summary>
    /// Original tab positions from Awake, reused so the visible tabs fill the first slots in order.
    /// </summary>
    private Vector3[] pos = new Vector3[2];

    public enum Style
    {
        Present,
        Invite_Room,
        Invite_Rank,
        Invite_Endless,
        Invite_Match_Create,
        Invite_Match_Team,
        Invite_Match_Room,
        Invite_Match_Candidate,
        /// <summary>
        /// Qualifying and Friendship share Invite_Rank's value, so every case that handles
        /// Invite_Rank handles them too.
        /// </summary>
        Qualifying = Invite_Rank,
        Friendship = Invite_Rank,
    }

    public static void Show(Style stl)
    {
        style = stl;
        DialogMgr.Load("GiftSelectPerson");
    }


    //记录当前邀请时间，20s邀请过期
    private static readonly Dictionary<int, float> inviteTime = new Dictionary<int, float>();

    public override void Awake()
    {
        UIEventListener.Get(friends.gameObject).onClick += OnFriends;
        UIEventListener.Get(members.gameObject).onClick += OnMembers;
        UIEventListener.Get(present).onClick += OnPresent;
        UIEventListener.Get(invite).onClick += OnInvite;
        UIEventListener.Get(cancel).onClick += OnCancel;
        UIEventListener.Get(prev).onClick += OnPrev;
        UIEventListener.Get(next).onClick += OnNext;

        pos[0] = friends.transform.localPosition;
        pos[1] = members.transform.localPosition;
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Subscribed only while enabled, so page replies that arrive while the dialog is hidden
        // are not applied.
        SocietyManager.MemberPageChanged += OnPageChanged;

        present.SetActive(Style.Present == style);
        invite.SetActive(Style.Present != style);
        pages.SetActive(false);
        // These styles have no friends tab and start on members.
        switch (style)
        {
            case Style.Invite_Endless:
            case Style.Invite_Match_Room:
            case Style.Invite_Match_Candidate:
                Switch(1);
                friends.gameObject.SetActive(false);
                break;
            default:
                Switch(0);
                friends.gameObject.SetActive(true);
                break;
        }
        // Hidden tabs give up their slot, e.g. with friends hidden, members moves to pos[0].
        int p = 0;
        if (friends.gameObject.activeSelf)
        {
            friends.transform.localPosition = pos[p++];
        }
        if (members.gameObject.activeSelf)
        {
            members.transform.localPosition = pos[p];
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();

        SocietyManager.MemberPageChanged -= OnPageChanged;
    }

    private void OnPresent(GameObject go)
    {
        BaseListItem<GiftPersonData> item = personList.selectedItem;
        if (item != null && item.data != null)
        {
            // The player cannot gift to themselves.
            if (UserManager.isOwner(item.data.roleid))
            {
                Callboard.Show(613);
            }
            else
            {
                // The item comes from GiftPersonData's static Type and ItemId, which
                // GiftPersonData.Set writes.
                GsServer.Instance.Send(new CsGiveItem(GiftPersonData.Type, GiftPersonData.ItemId, item.data.roleid));
                DialogMgr.Hide(this);
            }
        }
        else
        {
            Callboard.Show(458); //请选择朋友
        }
    }

    private void OnInvite(GameObject go)
    {
        BaseListItem<GiftPersonData> item = personList.selectedItem;
        if (item != null && item.data != null)
        {
            GiftPersonData data = item.data;
            switch (style)
            {
                case Style.Invite_Rank:
                case Style.Invite_Match_Room:
                    // A player already in the rank team gets a notice instead of an invite;
                    // otherwise the 20-second throttle decides.
                    if (RankManager.contains(data.roleid))
                    {
                        Callboard.Show(86);
                    }
                    else
                    {
                        if (!IsInvitedJust(data.roleid))
                        {
                            Callboard.Show(139);
                            RankManager.RankInvite(data.roleid);
                        }
                    }
                    break;
                case Style.Invite_Room:
                case Style.Invite_Endless:
                    if (CurrentRoom.instance.isExist(data.roleid))
                    {
                        Callboard.Show(34);
                    }
                    else
                    {
                        if (!IsInvitedJust(data.roleid))
                        {
                            Callboard.Show(139);
                            FightManager.Invite(data.roleid, CurrentRoom.instance.id);
                        }
                    }
                    break;
                case Style.Invite_Match_Create:
                    // The match styles skip the throttle, and only the create style shows the sent
                    // notice.
                    Callboard.Show(139);
                    MatchManager.Invite(2, data.roleid);
                    break;
                case Style.Invite_Match_Team:
                    MatchManager.Invite(1, data.roleid);
                    break;
                case Style.Invite_Match_Candidate:
                    MatchManager.Invite(3, data.roleid);
                    break;
            }
        }
        else
        {
            Callboard.Show(35); //请选择朋友
        }
    }

    private void OnCancel(GameObject go)
    {
        DialogMgr.Hide(this);
    }

    private static bool IsInvitedJust(int roleid)
    {
        // Example: an invite accepted at 100 s blocks the same role at 115 s because 120 > 115,
        // and allows it again at 121 s. A blocked attempt does not reset the timestamp.
        if (inviteTime.ContainsKey(roleid) && inviteTime[roleid] + 20 > Time.realtimeSinceStartup)
        {
            Callboard.Show(740);
            return true;
        }
        else
        {
            inviteTime[roleid] = Time.realtimeSinceStartup;
            return false;
        }
    }

    private void OnFriends(GameObject go)
    {
        Switch(0);
    }

    private void OnMembers(GameObject go)
    {
        // The members tab is available only after joining a society; otherwise a notice is shown.
        if (!SocietyManager.HasJoin())
        {
            Callboard.Show(459); //请先加入小队
        }
        else
        {
            Switch(1);
        }
    }

    private void Switch(int type)
    {
        List<GiftPersonData> ss = new List<GiftPersonData>();
        switch (type)
        {
            case 0: //friend
                List<FriendStatus> friendStatus = FriendManager.getFriends();
                // Present lists all friends, including offline ones. The room, rank and match
                // create/team invites list only online friends. The match room and candidate
                // styles list none.
                switch (style)
                {
                    case Style.Present:
                        foreach (FriendStatus fs in friendStatus)
                        {
                            ss.Add(new GiftPersonData { roleid = fs.roleid, prop = fs.property, online = fs.online, fightType = fs.fightType });
                        }
                        break;
                    case Style.Invite_Room:
                    case Style.Invite_Rank:
                    case Style.Invite_Match_Create:
                    case Style.Invite_Match_Team:
                        foreach (FriendStatus fs in friendStatus)
                        {
                            if (fs.online)
                            {
                                ss.Add(new GiftPersonData { roleid = fs.roleid, prop = fs.property, online = true, fightType = fs.fightType });
                            }
                        }
                        break;
                    case Style.Invite_Match_Room:
                    case Style.Invite_Match_Candidate:
                        break;
                }

                friends.isPressed = true;
                members.isPressed = false;
                pages.SetActive(false);
                break;
            case 1: //members
                switch (style)
                {
                    case Style.Present:
                        // Members for gifting come a page at a time from the server. ss stays
                        // empty here, so the list is cleared until OnPageChanged fills it.
                        curPage = 0;
                        RequestPage();
                        break;
                    case Style.Invite_Match_Room:
                    case Style.Invite_Match_Candidate:
                        Dictionary<int, LeagueMemberInfo> lm = MatchManager.Members;
                        foreach (var v in lm)
                        {
                            // Skips the player's own entry and any member whose isonline is
                            // nonzero.
                            if (v.Value.isonline != 0 || UserManager.isOwner(v.Key))
                            {
                                continue; //不邀请自己和不在线队员
                            }
                            ss.Add(new GiftPersonData
                            {
                                roleid = v.Key,
                                prop = new Property { name = v.Value.name, vipstatus = v.Value.viplevel, rank = v.Value.rank, iconid = v.Value.icon, monthcard = v.Value.monthcard },
                                online = true
                            });
                        }
                        break;
                    default:
                        Dictionary<int, OnlineChatRoleInfo> onlinemembers = SocietyManager.OnlineRoles;
                        foreach (var v in onlinemembers)
                        {
                            if (UserManager.isOwner(v.Key)) //移除自己
                            {
                                continue;
                            }
                            ss.Add(new GiftPersonData
                            {
                                roleid = v.Key,
                                prop = new Property { name = v.Value.name, vipstatus = v.Value.viplevel, rank = v.Value.rank, iconid = v.Value.icon, monthcard = v.Value.monthcard },
                                online = true
                            });
                        }
                        break;
                }
                friends.isPressed = false;
                members.isPressed = true;
                break;
        }
        // Sorted by GiftPersonData.CompareTo: online people first, then by ascending rank.
        ss.Sort();
        personList.SetDataSouce(ss);
        StartCoroutine(personList.RenderTask());
    }

    private void UpdateTab()
    {
        // Shown 1-based, e.g. curPage 0 of 3 pages reads "1/3".
        pageInfo.text = string.Format("{0}/{1}", curPage + 1, SocietyManager.MemberPageTotal);
    }

    private void RequestPage()
    {
        UpdateTab();
        SocietyManager.RequestPageMember(curPage, 2);
    }

    private void OnPrev(GameObject go)
    {
        // Does nothing on the first page.
        if (curPage < 1)
        {
            return;
        }
        curPage--;
        RequestPage();
    }

    private void OnNext(GameObject go)
    {
        // Stops at the last page, e.g. with 3 pages, curPage 2 returns because 2 > 1.
        if (curPage > SocietyManager.MemberPageTotal - 2)
        {
            return;
        }
        curPage++;
        RequestPage();
    }

    private void OnPageChanged()
    {
        // Replies for any page other than the current one are dropped, so quick paging does not
        // show an older page.
        if (SocietyManager.MemberPageIndex == curPage)
        {
            List<GiftPersonData> ss = new List<GiftPersonData>();
            foreach (SocietyRoleInfo role in SocietyManager.MemberPage)
            {
                if (UserManager.isOwner(role.roleid)) //移除自己
                {
                    continue;
                }
                // Counted as online when lastonlinetime is below 1, and the rank comes from
                // cachelevel. This list is not sorted, unlike the lists built in Switch.
                ss.Add(new GiftPersonData { roleid = role.roleid, prop = new Property { name = role.name, vipstatus = role.viplevel, rank = role.cachelevel, iconid = role.iconid, monthcard = role.monthcard }, online = role.lastonlinetime < 1 });
            }

            personList.SetDataSouce(ss);
            StartCoroutine(personList.RenderTask());

            // The page controls appear when the player is past the first page or the page has
            // entries.
            pages.SetActive(curPage > 0 || ss.Count > 0);
        }
    }
}
