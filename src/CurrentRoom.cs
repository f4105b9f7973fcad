using System.Collections.Generic;
using System.Text;
using com.syvanex.data;
using com.syvanex.fight;
using com.syvanex.room;

/// <summary>
/// The room the player is in, as the server last described it (info, owner, members by side,
/// ready flags, bought PvE buffs), and the results of the last fight played in it.
/// </summary>
public class CurrentRoom
{
	/// <summary>What the player has spent on the room's PvE buffs, not yet taken by the server.</summary>
	public class Expense
	{
		public int gems, honors, golds;
	}

	public static CurrentRoom instance = new CurrentRoom();

	public static int lineid;
	public static int PVE_LevelId = -1;

	/// <summary>An online battle is being played.</summary>
	public static bool isInOnlineGame
	{
		get { return Status.online && Status.InBattle; }
	}

	public static ScFightResult fightResult;
	public static ScSelfFightDetail selfFightDetail;
	public static ScPVEFightResult PVEFightResult;
	public static ScPVESelfFightDetail PVESelfFightDetail;
	public static ScPVESelfFightDetail PVEEndlessSelfDetail;
	public static ScHideFightResult HideFightResult;
	public static ScHideSelfFightDetail HideSelfFightDetail;
	/// <summary>Repair price of each equipment the last fight wore down, by item id.</summary>
	public static readonly Dictionary<int, int> equipRepairCost = new Dictionary<int, int>();

	public int id = -1;
	public RoomInfo roomInfo;
	public int ownerid;
	public bool isObserver;
	public int winside;
	public readonly Dictionary<int, BattleSidePlayer> players = new Dictionary<int, BattleSidePlayer>();
	/// <summary>Buff (initial prop) ids bought by each member.</summary>
	public readonly Dictionary<int, List<int>> buffs = new Dictionary<int, List<int>>();
	public readonly Expense Account = new Expense();

	public static int ReverseSide(int side)
	{
		return side == 1 ? 2 : 1;
	}

	/// <summary>Leaves the room: a fresh, empty room takes its place.</summary>
	public static void Reset()
	{
		instance = new CurrentRoom();
	}

	public static void Destroy()
	{
		Reset();
		lineid = 0;
		PVE_LevelId = -1;
		fightResult = null;
		selfFightDetail = null;
		PVEFightResult = null;
		PVESelfFightDetail = null;
		PVEEndlessSelfDetail = null;
		HideFightResult = null;
		HideSelfFightDetail = null;
		equipRepairCost.Clear();
	}

	/// <summary>Forgets the last fight's players and buffs; the room itself stays.</summary>
	public void Clear()
	{
		buffs.Clear();
		Account.gems = Account.honors = Account.golds = 0;
		winside = 0;
	}

	#region info

	public int gamemode { get { return roomInfo != null ? roomInfo.gamemode : 0; } }
	public int mapid { get { return roomInfo != null ? roomInfo.mapid : 0; } }
	public int equiplimitid { get { return roomInfo != null ? roomInfo.equiplimitid : 0; } }
	public int playerLimits { get { return roomInfo != null ? roomInfo.playerlimits : 0; } }
	public int flags { get { return roomInfo != null ? roomInfo.flags : 0; } }
	public string Title { get { return roomInfo != null ? roomInfo.title : string.Empty; } }
	public string Password { get { return roomInfo != null ? roomInfo.password : string.Empty; } }
	public bool isAutioAim { get { return roomInfo != null && roomInfo.autoaim != 0; } }
	public bool WatchLimit { get { return roomInfo != null && roomInfo.watchlimit != 0; } }
	public bool isBlackMode { get { return roomInfo != null && roomInfo.blackmode != 0; } }
	/// <summary>Flag bit 1: a system room whose key the owner can't change.</summary>
	public bool Locked { get { return (flags & 1) != 0; } }
	public bool isJoinable { get { return (flags & 2) != 0; } }

	public bool IsSingle { get { return Judger.IsSingle(gamemode); } }
	public bool IsPvE { get { return Judger.IsPvE(gamemode); } }
	public bool IsBiochemMode { get { return Judger.IsBiochemistry(gamemode); } }
	public bool IsHideSeek { get { return Judger.IsHide(gamemode); } }
	/// <summary>A room the server may fill with matched players: team modes with free places.</summary>
	public bool IsMatchable { get { return !IsSingle && !IsPvE && !IsFull; } }
	public bool IsFull { get { return getUserSize() >= playerLimits; } }
	public bool isMyWin { get { return winside != 0 && winside == selfSide; } }

	/// <summary>The most members either side has.</summary>
	public int MaxSideMemebers
	{
		get { return System.Math.Max(GetPlayers(1).Count, GetPlayers(2).Count); }
	}

	#endregion

	#region members

	public int selfSide
	{
		get
		{
			BattleSidePlayer self = getUserInfo(UserManager.GetUserId());
			return self != null ? self.playerInfo.side : 0;
		}
	}

	public bool isOwner(int roleid)
	{
		return ownerid == roleid;
	}

	public BattleSidePlayer getUserInfo(int roleid)
	{
		BattleSidePlayer player;
		players.TryGetValue(roleid, out player);
		return player;
	}

	public int getUserSize()
	{
		return players.Count;
	}

	public LinkedList<BattleSidePlayer> GetPlayers(int side)
	{
		LinkedList<BattleSidePlayer> list = new LinkedList<BattleSidePlayer>();
		foreach (BattleSidePlayer player in players.Values)
		{
			if (player.playerInfo.side == side) list.AddLast(player);
		}
		return list;
	}

	public bool isExist(int roleid)
	{
		return players.ContainsKey(roleid);
	}

	public bool isMember(int roleid)
	{
		return players.ContainsKey(roleid);
	}

	/// <summary>A friend can be invited while the room has a free place and he isn't in it.</summary>
	public bool CanInvited(int roleid)
	{
		return !isExist(roleid) && !IsFull;
	}

	public void RemovePlayer(int roleid)
	{
		players.Remove(roleid);
		buffs.Remove(roleid);
	}

	/// <summary>Member flag bit 1: ready.</summary>
	public bool isReady(PlayerInfo info)
	{
		return info != null && (info.flags & 1) != 0;
	}

	public bool isReady(int roleid)
	{
		BattleSidePlayer player = getUserInfo(roleid);
		return player != null && isReady(player.playerInfo);
	}

	/// <summary>Everyone but the given member (the owner) is ready.</summary>
	public bool IsReadyExcept(int roleid)
	{
		foreach (BattleSidePlayer player in players.Values)
		{
			if (player.roleid != roleid && !isReady(player.playerInfo)) return false;
		}
		return true;
	}

	public void CachePlayerNames(ref StringBuilder sb)
	{
		foreach (BattleSidePlayer player in players.Values)
		{
			sb.Append(player.playerInfo.prop.name);
		}
	}

	#endregion

	#region buffs

	public List<int> GetBuff(int roleid)
	{
		List<int> list;
		if (!buffs.TryGetValue(roleid, out list))
		{
			list = new List<int>();
			buffs.Add(roleid, list);
		}
		return list;
	}

	public bool ContainBuff(int propid)
	{
		return GetBuff(UserManager.GetUserId()).Contains(propid);
	}

	/// <summary>The player's own (not team) buffs.</summary>
	public int UserBuffCount
	{
		get
		{
			int count = 0;
			foreach (int propid in GetBuff(UserManager.GetUserId()))
			{
				InitialProp prop = GameData.instance.GetInitialProp(propid);
				if (prop != null && prop.isTeam == 0) count++;
			}
			return count;
		}
	}

	public InitialProp UserTeamBuff()
	{
		foreach (int propid in GetBuff(UserManager.GetUserId()))
		{
			InitialProp prop = GameData.instance.GetInitialProp(propid);
			if (prop != null && prop.isTeam != 0) return prop;
		}
		return null;
	}

	#endregion
}
