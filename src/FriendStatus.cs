using com.syvanex.user;

/// <summary>
/// A friend (or a friend request) as the server reports it: who, his profile, whether he is online
/// and what fight he is in (FightType, 0 for none).
/// </summary>
public class FriendStatus
{
	public int roleid;
	public Property property;
	public bool online;
	public int fightType;
}
