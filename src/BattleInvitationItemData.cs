/// <summary>
/// An invitation shown in the invitation dialog: to a ranked team (qualifying is its type, 0 or
/// more, gamemode 1) or to a room (qualifying -1, gamemode 2, with the room's id and key).
/// </summary>
public class BattleInvitationItemData
{
	public int roleid;
	public string name;
	public int qualifying = -1;
	public int gamemode;
	public int roomid;
	public string password;
}
