/*
 * Toolbar of a guild window that acts on the member selected in that window's list: it opens guild
 * chat, praises the member, sends a friend request or joins the member's room.
 */
using com.syvanex.chat;

public class GuildListToolbar : IToolbar {
    private GuildWindow mWindow;

    public override void Awake()
    {
        base.Awake();
        mWindow = NGUITools.FindInParents<GuildWindow>(gameObject);
    }
    public void onOpenChat()
    {
        ChatContainer.instance.Show(TalkChannel.Guild);
    }

    public void onCheer()
    {
        if (mWindow.list.selectedItem == null)
        {
            return;
        }

        // Acting on oneself shows a notice instead of sending praise.
        if (mWindow.list.selectedItem.data.roleid == UserManager.GetUserId())
        {
            Callboard.Show(116);
        }
        else
        {
            FriendManager.Praise(mWindow.list.selectedItem.data.roleid);
        }
    }

    public void onAddFriend()
    {
        if (mWindow.list.selectedItem == null)
        {
            return;
        }

        if (mWindow.list.selectedItem.data.roleid == UserManager.GetUserId())
        {
            Callboard.Show(115);
        }
        else if (!FriendManager.isFriend(mWindow.list.selectedItem.data.roleid))
        {
            FriendManager.Request(mWindow.list.selectedItem.data.roleid);
        }
        else
        {
            Callboard.Show(32);
        }        
    }
    public void onJoin()
    {
        var node = mWindow.list.selectedData;
        if (node == null)
        {
            return;
        }

        // Only a member with fightType 1 can be joined. Rows built by GuildWindow.OnPageChanged
        // carry fightType 0 for members who are not friends, so those rows show notice 120.
        if (node.fightType != 1)
        {
            Callboard.Show(120);                        
        }
        else
        {
            FightManager.JoinRoomByRoleId(node.roleid);
        }
    }
}
