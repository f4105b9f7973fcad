/*
 * Room operation panel for the clan craft mode. It adds a help button, sends invites through the
 * endless-style invite dialog, and stops the owner from readying while the others are ready but
 * side 1 has fewer than the configured minimum of players.
 */
using UnityEngine;

public class ClanCraftOperPanel : OperPanel
{
    public UIImageButton help;

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(help.gameObject).onClick += OnHelp;
    }

    private void OnHelp(GameObject go)
    {
        HelpDialog.Help(HelpDialog.Type.ClanCraft);
    }

    protected override void OnInvite(GameObject sender)
    {
        GiftPersonDialog.Show(GiftPersonDialog.Style.Invite_Endless);
    }

    protected override void Ready(bool state)
    {
        //房主准备时，其他人已准备但人数不足则提示
        if (state
            && CurrentRoom.instance.isOwner(UserManager.GetUserId())
            && CurrentRoom.instance.IsReadyExcept(UserManager.GetUserId())
            && CurrentRoom.instance.GetPlayers(1).Count < CsGlobalConfig.instance.endPlayerCount)
        {
            // Shows notice 30013 and returns before base.Ready, so the owner's ready state is left
            // unchanged.
            Callboard.Show(30013);
            return;
        }

        base.Ready(state);
    }
}
