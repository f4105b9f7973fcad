/*
 * Dialog listing battle invitations in an InviteListMgr. Add keeps only the newest invitation,
 * because it clears the list first. OnShowDialog binds the list and renders it. Agree answers a
 * rank invite when qualifying is at least 0, and otherwise joins the room with its password.
 * Ignore replies by gamemode. The join-success handler is attached in OnEnable and detached in
 * OnDisable, where the invitations are also cleared.
 */
using com.syvanex.fight;
using com.syvanex.user;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class GameInvitation : RenderableDialog
{
    public InviteListMgr list;

	public readonly List<BattleInvitationItemData> invitations = new List<BattleInvitationItemData>();

	public void Add(BattleInvitationItemData data)
	{
        //增加在线游戏邀请
        invitations.Clear();
		invitations.Add(data);
	}

    public override void OnEnable()
    {
        base.OnEnable();
        FightManager.onJoinSuccess += OnJoinRoom;
    }

	public void OnShowDialog()
	{
		list.SetDataSouce(invitations);
		StartCoroutine(list.RenderTask());
	}

    protected override IEnumerator RenderTask()
    {
        yield return StartCoroutine(list.RenderTask());
    }

    public void onAgree()
    {
        var data = list.selectedItem.data;
        // A qualifying value of 0 or above marks a rank invite; any negative value is treated as
        // an online room invitation.
        if (data.qualifying >= 0)
        {
            RankManager.RankInviteResp(true, data.roleid);
        }
		else//添加在线游戏加入游戏
        {
            FightManager.JoinRoomPassword(data.roomid, data.password);
        }

        DialogMgr.Hide(this, false);
    }

    public void onIgnore()
    {
        var data = list.selectedItem.data;
        // Gamemode 1 sends a rank refusal and 2 a room rejection; any other value just closes the
        // dialog without replying.
        switch (data.gamemode)
        {
            case 1:
                RankManager.RankInviteResp(false, data.roleid);
                break;
            case 2:
                FightManager.Reject(data.roleid);
                break;
        }
        DialogMgr.Hide(this, false);
    }

    public void OnJoinRoom()
    {
        DialogMgr.Hide(this, false);
    }

	public override void OnDisable()
	{
		base.OnDisable();
		invitations.Clear();
        FightManager.onJoinSuccess -= OnJoinRoom;
	}
}

public class InviteListMgr : ListComponent<BattleInvitationItemData>
{

}
