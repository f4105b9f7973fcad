using System;
using System.Collections.Generic;
using com.syvanex.fight;

/// <summary>
/// The ranked (qualifying, friendship or league) team the player forms before matching: its type,
/// owner and members as the server syncs them, invitations to it and the readiness to match.
/// </summary>
public static class RankManager
{
	public static event Action onSynRankTeamInfo;
	public static event Action<ScRankInfo> onRankInfo;

	/// <summary>0 qualifying, 1 friendship, 2 league.</summary>
	public static int RankType;
	public static readonly List<RankPlayerInfo> rankplayers = new List<RankPlayerInfo>();
	static int ownerid = -1;

	public static bool isRanking()
	{
		return rankplayers.Count > 0;
	}

	public static bool IsOwner(int roleid)
	{
		return roleid == ownerid;
	}

	public static bool isOwner()
	{
		return IsOwner(UserManager.GetUserId());
	}

	public static bool contains(int roleid)
	{
		foreach (RankPlayerInfo player in rankplayers)
		{
			if (player.roleid == roleid) return true;
		}
		return false;
	}

	/// <summary>The owner may invite while the team of four has a place.</summary>
	public static bool CanInvited
	{
		get { return isOwner() && rankplayers.Count < 4; }
	}

	/// <summary>Forms a new team of the type, with the player as its owner.</summary>
	public static void Create(int type)
	{
		RankType = type;
		GsServer.Instance.Send(new CsRankCreate(type));
	}

	/// <summary>The owner starts matching: the waiting dialog opens.</summary>
	public static void Ready()
	{
		GsServer.Instance.Send(new CsRankReady(0, RankType));
		RankMatchDialog.Match(RankType);
	}

	public static void RankInvite(int roleid)
	{
		GsServer.Instance.Send(new CsRankInvite(roleid, RankType));
	}

	public static void RankInviteResp(bool accept, int roleid)
	{
		GsServer.Instance.Send(new CsRankInviteResp(accept ? 1 : 0, roleid));
	}

	/// <summary>Leaves the team.</summary>
	public static void Clear()
	{
		if (isRanking())
		{
			GsServer.Instance.Send(new CsRankQuit());
		}
		rankplayers.Clear();
		ownerid = -1;
	}

	public static void Response(ScRankTeamInfo info)
	{
		RankType = info.ranktype;
		ownerid = info.ownerid;
		rankplayers.Clear();
		rankplayers.AddRange(info.players);
		// The league's team, formed by MatchState_Qualify's play, readies in the qualifying window.
		if (RankType == 2 && ownerid >= 0 && !(WindowMgr.current is QualifyingWindow))
			WindowMgr.LoadWindow("QualifyingWindow");
		if (onSynRankTeamInfo != null) onSynRankTeamInfo();
	}

	public static void Response(ScRankInfo info)
	{
		if (onRankInfo != null) onRankInfo(info);
	}

	/// <summary>A friend invites the player to his team.</summary>
	public static void Response(ScRankInvite invite)
	{
		GameInvitation dialog = DialogMgr.Load("GameInvitation") as GameInvitation;
		if (dialog == null) return;
		dialog.Add(new BattleInvitationItemData { roleid = invite.roleid, name = invite.name, qualifying = invite.ranktype, gamemode = 1 });
		dialog.OnShowDialog();
	}
}
