/*
 * Window for the player's own clan. OnEnable shows its name, size, id, notice, online count and
 * icon, then asks SocietyManager for member page 0. Replies arrive through MemberPageChanged.
 * OnPageChanged drops a reply for any page other than curPage, turns the member page into
 * friend-style rows for the shared list and updates the page label. Next and previous clicks move
 * curPage within the bounds of the last reply and request again.
 */
using UnityEngine;
using com.syvanex.chat;
using com.syvanex.society;

public class GuildWindow : Window {
    const int countInPage = 20;

    public UILabel guildName;
    public UILabel memberNum;
    public UILabel guildID;
    public UILabel announce;
    public UILabel online;

    public UITexture icon;

    public UIImageButton adminBtn;
    public UIImageButton quitBtn;
    public UIImageButton viewClans;

    [HideInInspector]
    public FriendListMgr list;

    public UILabel curPageLabel;
    public UIImageButton next;
    public UIImageButton prev;

    int curPage;
    int totalPage;

    public override void Awake()
    {
        base.Awake();
        list = NGUITools.GetInChild<FriendListMgr>(gameObject);
        UIEventListener.Get(next.gameObject).onClick += OnNext;
        UIEventListener.Get(prev.gameObject).onClick += OnPrev;
    }

    /// <summary>
    /// Shows the player's clan and asks for its first page of members.
    /// </summary>
    public void OnEnable()
    {
        // Subscribes before the null check, so the handler stays attached even without clan info;
        // OnDisable removes it either way.
        SocietyManager.MemberPageChanged += OnPageChanged;
        ScThirdpartySocietyInfo info = SocietyManager.SocietyInfo;
        if (info == null)
        {
            return;
        }
        guildName.text = info.name;
        // Shown as members/capacity, for example 12/30.
        memberNum.text = string.Format("{0}/{1}", info.membercount, info.capacity);
        guildID.text = info.id.ToString();
        announce.text = info.notice;
        online.text = SocietyManager.OnlineRoles.Count.ToString();
        StartCoroutine(LoadIcon(info.icon));
        curPage = 0;
        RequestPage();
    }

    public override void OnDisable()
    {
        SocietyManager.MemberPageChanged -= OnPageChanged;
        icon.mainTexture = null;
        base.OnDisable();
    }

    System.Collections.IEnumerator LoadIcon(int iconId)
    {
        string path = CsGuildMgr.instance.GetIconPath(iconId);
        yield return loader.Load(path, true);
        icon.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }

    void RequestPage()
    {
        SocietyManager.RequestPageMember(curPage, 1);
    }

    void OnNext(GameObject go)
    {
        // Before the first reply totalPage is 0, so next does nothing. On the last page, curPage +
        // 1 equals totalPage.
        if (curPage + 1 >= totalPage)
        {
            return;
        }
        curPage++;
        RequestPage();
    }

    void OnPrev(GameObject go)
    {
        if (curPage < 1)
        {
            return;
        }
        curPage--;
        RequestPage();
    }

    /// <summary>
    /// Members as the friend rows show them; a member who is also a friend keeps the friend's
    /// status (whether he is in a room).
    /// </summary>
    void OnPageChanged()
    {
        // Ignores late replies for a page the player has already left.
        if (SocietyManager.MemberPageIndex != curPage)
        {
            return;
        }
        totalPage = SocietyManager.MemberPageTotal;
        // The label is one-based: curPage 0 of 4 pages reads 1/4.
        curPageLabel.text = string.Format("{0}/{1}", curPage + 1, totalPage);
        var members = new System.Collections.Generic.List<FriendStatus>();
        var friends = FriendManager.getFriends();
        foreach (SocietyRoleInfo role in SocietyManager.MemberPage)
        {
            FriendStatus friend = friends.Find(f => f.roleid == role.roleid);
            // A last-online time below 1 counts as online.
            members.Add(new FriendStatus
            {
                roleid = role.roleid,
                property = new com.syvanex.user.Property { roleid = role.roleid, name = role.name, rank = role.cachelevel, iconid = role.iconid, vipstatus = role.viplevel, monthcard = role.monthcard },
                online = role.lastonlinetime < 1,
                fightType = friend != null ? friend.fightType : 0,
            });
        }
        list.SetDataSouce(members);
        StartCoroutine(list.RenderTask());
    }
}
