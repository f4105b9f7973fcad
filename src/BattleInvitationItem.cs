using System.Collections;

/// <summary>
/// A row of the invitation dialog (GameInvitation's InviteListMgr): who invites the player.
/// </summary>
public class BattleInvitationItem : BaseListItem<BattleInvitationItemData>
{
	public UILabel playerName;

	protected override IEnumerator RenderTask()
	{
		playerName.text = data.name;
		yield break;
	}
}
