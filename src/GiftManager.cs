/// <summary>
/// Presents: a role can be given to a friend or a clan member, so there must be one.
/// </summary>
public static class GiftManager
{
	public static bool HasPresent(bool tip)
	{
		bool has = FriendManager.FriendCount > 0 || SocietyManager.HasJoin();
		if (!has && tip)
		{
			Callboard.Show(459);
		}
		return has;
	}
}
