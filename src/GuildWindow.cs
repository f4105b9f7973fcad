using UnityEngine;
using com.syvanex.chat;
using com.syvanex.society;

public class GuildWindow : Window {
    /// <summary>
    /// Members shown per page. curPage and totalPage track the paging over this size.
    /// </summary>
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
}
