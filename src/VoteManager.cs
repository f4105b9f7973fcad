using com.syvanex.fight;

/// <summary>
/// The kick-out vote of the battle: a proposal goes to the room server, which tells the room whom
/// the vote is on and, when it ends, whether he is kicked.
/// </summary>
public static class VoteManager
{
	static int target = -1;
	static bool kicked;

	public static void VoteKickout(int roleid, int reason)
	{
		RoomServer.Instance.Send(new CsVoteKickout(roleid, reason));
	}

	public static bool VoteRole(int roleid)
	{
		return target != -1 && target == roleid;
	}

	public static bool IsKickOut(int roleid)
	{
		return VoteRole(roleid) && kicked;
	}

	public static void Destroy()
	{
		target = -1;
		kicked = false;
	}

	public static void Response(ScVoteKickout vote)
	{
		target = vote.roleid;
		kicked = vote.result != 0;
	}
}
