using System;
using System.Collections.Generic;
using client;
using com.syvanex.chat;
using com.syvanex.data;
using com.syvanex.fight;
using com.syvanex.room;
using com.syvanex.user;

/// <summary>
/// The lobby's fights: the lines and their rooms, creating, joining, watching and leaving a room,
/// what the owner changes in it, readiness and sides, invitations, and what a fight leaves
/// (results, repairs, rewards, the PvE lottery and buffs). Requests go to the game server; each
/// reply updates CurrentRoom or the state here and raises the event its screens listen to.
/// </summary>
public static class FightManager
{
	public const int EndlessLine = 513;
	public const int LeagueLine = 514;

	public static event Action<LineItemData[]> onLineInfo;
	public static event Action<List<RoomItemData>> onRoomlistChanged;
	public static event Action onJoinSuccess;
	public static event Action onJoinFailed;
	public static event Action onRoomCreated;
	public static event Action onRoomInfoChanged;
	public static event Action onKickout;
	public static event Action onQuit;
	public static event Action<int, string> onTeamMessage;
	public static event Action OnCountDown;
	public static event Action onSelfFightDetail;
	public static event Action onRepairLastEquip;
	public static event Action onDoubleReward;
	public static event Action<int> PveRewardTimeChanged;
	public static event Action<int> PveLotteryRewarded;
	public static event Action<int> BuffListChanged;
	public static event Action<int, int, bool> BuffChanged;
	public static event Action WatchReadyChanged;
	public static event Action WatchInfoChanged;
	public static event Action<bool> WaitInfoChanged;

	public static LineItemData[] lineItemData;
	public static int currentLine;
	public static bool quickJoining;
	/// <summary>The voice chat room of the current fight.</summary>
	public static string CTalkRoomId;

	static readonly Dictionary<int, RoomStatus> roomStatus = new Dictionary<int, RoomStatus>();
	static bool lineWindowWanted;
	static bool joinTip;

	public static ScWaitWatchInfo WaitInfo;
	public static int watchReady;
	public static int watchCurrent;
	public static int watchMixim;

	public static int MatchRemain;
	public static int MatchPoint;
	public static int Wins;
	public static int WinPrize;
	public static int PrizeTime;
	public static readonly Dictionary<int, Property> Winners = new Dictionary<int, Property>();

	public static int PveRewardTimes;
	public static int PveRefreshTimes;
	public static int PveLotteryRewardTimes;
	public static int PveLotteryRequestType;

	public static void Initialize()
	{
		lineItemData = null;
		currentLine = 0;
		quickJoining = false;
		CTalkRoomId = null;
		roomStatus.Clear();
		lineWindowWanted = false;
		WaitInfo = null;
		watchReady = watchCurrent = watchMixim = 0;
		Winners.Clear();
		PveRewardTimes = PveRefreshTimes = PveLotteryRewardTimes = PveLotteryRequestType = 0;
	}

	#region lines and rooms

	/// <summary>
	/// Asks for the lines; with open, the answer opens the line window (or, with one line at
	/// most, that line's lobby).
	/// </summary>
	public static void ShowLine(bool open)
	{
		lineWindowWanted = open;
		GsServer.Instance.Send(new CsGetLineInfo());
	}

	public static void RequestRoomList(int line)
	{
		CurrentRoom.lineid = line;
		GsServer.Instance.Send(new CsGetRoomList(line));
	}

	public static RoomStatus GetRoomStatus(int roomid)
	{
		RoomStatus status;
		roomStatus.TryGetValue(roomid, out status);
		return status;
	}

	public static bool IsRoomStarted(int roomid)
	{
		RoomStatus status = GetRoomStatus(roomid);
		return status != null && status.started != 0;
	}

	public static void Response(ScLineInfo info)
	{
		lineItemData = info.lines.ToArray();
		if (onLineInfo != null) onLineInfo(lineItemData);
		if (!lineWindowWanted) return;
		lineWindowWanted = false;
		if (lineItemData.Length <= 1)
		{
			currentLine = lineItemData.Length == 1 ? lineItemData[0].line : 0;
			WindowMgr.LoadWindow("LobbyWindow");
		}
		else
		{
			WindowMgr.LoadWindow("LineWindow");
		}
	}

	public static void Response(ScRoomList list)
	{
		List<RoomItemData> rooms = new List<RoomItemData>();
		foreach (RoomStatus status in list.rooms)
		{
			roomStatus[status.roomid] = status;
			rooms.Add(new RoomItemData(status));
		}
		if (onRoomlistChanged != null) onRoomlistChanged(rooms);
	}

	#endregion

	#region entering and leaving

	public static void CreateRoom(int lineid)
	{
		GsServer.Instance.Send(new CsCreateRoom(lineid));
	}

	public static void CreateEndlessRoom()
	{
		CreateRoom(EndlessLine);
	}

	public static void EnterLeagueRoom()
	{
		CreateRoom(LeagueLine);
	}

	/// <summary>With tip, a refusal is told to the player.</summary>
	public static void JoinRoom(int roomid, bool tip)
	{
		joinTip = tip;
		GsServer.Instance.Send(new CsJoinRoom(roomid, string.Empty));
	}

	public static void JoinRoomPassword(int roomid, string password)
	{
		joinTip = true;
		GsServer.Instance.Send(new CsJoinRoom(roomid, password ?? string.Empty));
	}

	/// <summary>Joins the room a friend or clan member is in.</summary>
	public static void JoinRoomByRoleId(int roleid)
	{
		joinTip = true;
		GsServer.Instance.Send(new CsJoinRoomByRole(roleid));
	}

	public static void WatchLeagueMatch(int teamid)
	{
		GsServer.Instance.Send(new CsLeagueWatch(teamid));
	}

	public static void Quit(int roomid)
	{
		GsServer.Instance.Send(new CsQuitRoom(roomid));
	}

	public static void Invite(int roleid, int roomid)
	{
		GsServer.Instance.Send(new CsRoomInvite(roleid, roomid));
	}

	public static void Reject(int roleid)
	{
		GsServer.Instance.Send(new CsRoomInviteReject(roleid));
	}

	public static void Response(ScCreateRoom create)
	{
		if (create.result != 0)
		{
			Callboard.Show(create.result);
			return;
		}
		CurrentRoom.lineid = create.lineid;
		if (onRoomCreated != null) onRoomCreated();
	}

	/// <summary>
	/// The player is in a room (joined, created, invited or watching): the room window opens.
	/// </summary>
	public static void Response(ScJoinRoom join)
	{
		if (join.result != 0)
		{
			if (joinTip) Callboard.Show(join.result);
			if (onJoinFailed != null) onJoinFailed();
			return;
		}
		CurrentRoom.lineid = join.lineid;
		CurrentRoom.instance.id = join.roomid;
		CurrentRoom.instance.isObserver = join.observer != 0;
		if (onJoinSuccess != null) onJoinSuccess();
		WindowMgr.LoadWindow("RoomWindow");
	}

	/// <summary>The room as it is now: info, owner and members.</summary>
	public static void Response(ScRoomDetail detail)
	{
		CurrentRoom room = CurrentRoom.instance;
		room.id = detail.roomid;
		room.roomInfo = detail.roominfo;
		room.ownerid = detail.ownerid;
		room.players.Clear();
		foreach (BattleSidePlayer player in detail.players)
		{
			room.players[player.roleid] = player;
		}
		if (onRoomInfoChanged != null) onRoomInfoChanged();
	}

	/// <summary>A member left; the player himself leaving (or kicked) ends the room.</summary>
	public static void Response(ScQuitRoom quit)
	{
		if (!UserManager.isOwner(quit.roleid))
		{
			CurrentRoom.instance.RemovePlayer(quit.roleid);
			if (onRoomInfoChanged != null) onRoomInfoChanged();
			return;
		}
		CurrentRoom.Reset();
		if (quit.kickout != 0)
		{
			Callboard.Show(573);
			if (onKickout != null) onKickout();
		}
		else if (onQuit != null)
		{
			onQuit();
		}
	}

	/// <summary>A friend invites the player to his room.</summary>
	public static void Response(ScRoomInvite invite)
	{
		GameInvitation dialog = DialogMgr.Load("GameInvitation") as GameInvitation;
		if (dialog == null) return;
		dialog.Add(new BattleInvitationItemData { roleid = invite.roleid, name = invite.name, roomid = invite.roomid, password = invite.password, gamemode = 2 });
		dialog.OnShowDialog();
	}

	public static void Response(ChatMessageInTeam msg)
	{
		if (TalkManager.AddRoomMsg(msg) && onTeamMessage != null)
		{
			onTeamMessage(msg.roleid, msg.content);
		}
	}

	#endregion

	#region in the room

	/// <summary>Sends the owner's changes to CurrentRoom.instance.roomInfo.</summary>
	public static void ChangeRoom()
	{
		CurrentRoom room = CurrentRoom.instance;
		if (room.roomInfo == null) return;
		GsServer.Instance.Send(new CsChangeRoom(room.id, room.roomInfo));
	}

	/// <summary>Flag bit 2: others may join during the fight.</summary>
	public static void ChangeFlags(bool joinable, bool autoaim)
	{
		RoomInfo info = CurrentRoom.instance.roomInfo;
		if (info == null) return;
		info.flags = joinable ? (info.flags | 2) : (info.flags & ~2);
		info.autoaim = autoaim ? 1 : 0;
		ChangeRoom();
	}

	public static void LimitWatch(bool limit)
	{
		RoomInfo info = CurrentRoom.instance.roomInfo;
		if (info == null) return;
		info.watchlimit = limit ? 1 : 0;
		ChangeRoom();
	}

	public static void ChangeSide(int side, int roomid)
	{
		GsServer.Instance.Send(new CsChangeSide(roomid, side));
	}

	/// <summary>1 ready (the owner: start), 0 not ready.</summary>
	public static void Ready(int state, int roomid)
	{
		GsServer.Instance.Send(new CsRoomReady(roomid, state));
	}

	/// <summary>Everyone can ready again: the room's ready countdown restarts.</summary>
	public static void CountDown()
	{
		if (OnCountDown != null) OnCountDown();
	}

	public static void Response(ScRoomCountDown countDown)
	{
		CountDown();
	}

	public static void WatchReady(int roomid, int ready)
	{
		GsServer.Instance.Send(new CsWatchReady(roomid, ready));
	}

	public static void ClearWatch()
	{
		WaitInfo = null;
	}

	public static void Response(ScWatchInfo info)
	{
		watchReady = info.ready;
		watchCurrent = info.current;
		watchMixim = info.maxim;
		if (WatchReadyChanged != null) WatchReadyChanged();
		if (WatchInfoChanged != null) WatchInfoChanged();
	}

	/// <summary>The queue to watch a full room; a roomid below 0 ends the wait.</summary>
	public static void Response(ScWaitWatchInfo info)
	{
		bool waiting = info.roomid >= 0;
		WaitInfo = waiting ? info : null;
		if (WaitInfoChanged != null) WaitInfoChanged(waiting);
	}

	#endregion

	#region results

	public static void Response(ScFightResult result)
	{
		CurrentRoom.fightResult = result;
		CurrentRoom.instance.winside = result.winside;
		EventManager.Dispatch(BattleEvent.Battle_Close, result);
	}

	/// <summary>A PvE fight's result, shown with the level just played.</summary>
	public static void Response(ScPVEFightResult result)
	{
		CurrentRoom.PVEFightResult = result;
		CurrentRoom.PVE_LevelId = DataPool.LevelID;
		EventManager.Dispatch(BattleEvent.Battle_Close, result);
	}

	public static void Response(ScHideFightResult result)
	{
		CurrentRoom.HideFightResult = result;
		EventManager.Dispatch(BattleEvent.Battle_Close, result);
	}

	/// <summary>The player's own result, with what repairing each worn equipment costs.</summary>
	public static void Response(ScSelfFightDetail detail)
	{
		CurrentRoom.selfFightDetail = detail;
		CurrentRoom.equipRepairCost.Clear();
		foreach (KeyValuePair<int, int> pair in detail.repaircost)
		{
			CurrentRoom.equipRepairCost[pair.Key] = pair.Value;
		}
		if (onSelfFightDetail != null) onSelfFightDetail();
	}

	/// <summary>The player's own terms of a PvE stage; the endless line's are kept apart for EndlessReward (they may come after the lobby has loaded).</summary>
	public static void Response(ScPVESelfFightDetail detail)
	{
		if (CurrentRoom.lineid == EndlessLine) CurrentRoom.PVEEndlessSelfDetail = detail;
		else CurrentRoom.PVESelfFightDetail = detail;
		if (onSelfFightDetail != null) onSelfFightDetail();
	}

	public static void Response(ScHideSelfFightDetail detail)
	{
		CurrentRoom.HideSelfFightDetail = detail;
		if (onSelfFightDetail != null) onSelfFightDetail();
	}

	/// <summary>The league or ranked standing: fights left, points and wins.</summary>
	public static void Response(ScMatchStat stat)
	{
		MatchRemain = stat.remain;
		MatchPoint = stat.point;
		Wins = stat.wins;
	}

	/// <summary>The day's champions and their prize.</summary>
	public static void Response(ScMatchWinners winners)
	{
		WinPrize = winners.prize;
		PrizeTime = (int)winners.prizetime;
		Winners.Clear();
		foreach (KeyValuePair<int, Property> pair in winners.winners) Winners[pair.Key] = pair.Value;
		DialogMgr.queueDialog("MatchResult", false);
	}

	public static void RepairLastEquips()
	{
		GsServer.Instance.Send(new CsRepairLastEquips());
	}

	public static void Response(ScRepairLastEquips repair)
	{
		if (repair.result != 0) return;
		CurrentRoom.equipRepairCost.Clear();
		if (CurrentRoom.selfFightDetail != null) CurrentRoom.selfFightDetail.reparecost = 0;
		if (onRepairLastEquip != null) onRepairLastEquip();
	}

	public static void DoubleReward()
	{
		GsServer.Instance.Send(new CsDoubleReward());
	}

	public static void Response(ScDoubleReward reward)
	{
		if (reward.result != 0) return;
		if (onDoubleReward != null) onDoubleReward();
	}

	#endregion

	#region PvE

	public static void Response(ScPveRewardTimes times)
	{
		PveRewardTimes = times.rewardtimes;
		PveRefreshTimes = times.refreshtimes;
		PveLotteryRewardTimes = times.lotterytimes;
		if (PveRewardTimeChanged != null) PveRewardTimeChanged(PveRewardTimes);
	}

	/// <summary>Draws a card (type 1 normal, 3 special); false when no draw is left.</summary>
	public static bool RequestLotteryReward(int type)
	{
		if (PveLotteryRewardTimes < 1) return false;
		PveLotteryRequestType = type;
		GsServer.Instance.Send(new CsPveLottery(type));
		return true;
	}

	public static void ClearLotteryReward()
	{
		PveLotteryRequestType = 0;
	}

	public static void Response(ScPveLottery lottery)
	{
		PveLotteryRewardTimes = Math.Max(0, PveLotteryRewardTimes - 1);
		if (PveLotteryRewarded != null) PveLotteryRewarded(lottery.result);
	}

	public static void AddBuff(int propid)
	{
		GsServer.Instance.Send(new CsPveBuff(propid, 1));
	}

	public static void RemoveBuff(int propid)
	{
		GsServer.Instance.Send(new CsPveBuff(propid, 0));
	}

	/// <summary>A member bought or dropped a buff; the player's own purchases are accounted.</summary>
	public static void Response(ScPveBuff buff)
	{
		List<int> buffs = CurrentRoom.instance.GetBuff(buff.roleid);
		bool add = buff.add != 0;
		if (add) buffs.Add(buff.buffid);
		else buffs.Remove(buff.buffid);
		if (UserManager.isOwner(buff.roleid))
		{
			InitialProp prop = GameData.instance.GetInitialProp(buff.buffid);
			if (prop != null)
			{
				int sign = add ? 1 : -1;
				CurrentRoom.instance.Account.gems += sign * prop.gem;
				CurrentRoom.instance.Account.honors += sign * prop.bloodGem;
				CurrentRoom.instance.Account.golds += sign * prop.gold;
			}
		}
		if (BuffChanged != null) BuffChanged(buff.roleid, buff.buffid, add);
	}

	public static void Response(ScPveBuffList list)
	{
		List<int> buffs = CurrentRoom.instance.GetBuff(list.roleid);
		buffs.Clear();
		buffs.AddRange(list.buffs);
		if (BuffListChanged != null) BuffListChanged(list.roleid);
	}

	#endregion
}
