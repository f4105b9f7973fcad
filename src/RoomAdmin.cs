/*
 * Owner-side settings panel that slides in and out with a TweenTransform. It fills the mode and
 * player-limit popups from CsGameRuleMgr. Each owner edit (mode, limit, the two flag toggles, map
 * stepping) is written into CurrentRoom.instance.roomInfo and then sent with
 * FightManager.ChangeRoom. Incoming FightManager.onRoomInfoChanged events pull the room state back
 * into the popups, the toggles, selectedmapid and the parent RoomWindow's mapid. While the local
 * isReady flag is set, limit and flag edits are blocked, and Show resets that local state each
 * time the panel opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.syvanex;
using com.syvanex.chat;
using com.syvanex.data;
using com.syvanex.fight;
using com.syvanex.login;
using com.syvanex.room;
using com.syvanex.user;

public class RoomAdmin : MonoBehaviour
{
	public UIPopupList modes;
	public UIPopupList playerLimits;
	public UIImageButton balanceSwitch;
	public UIImageButton openJoin;
	public GameObject invitePlayerBtn;
	public GameObject openAdminBtn;
	public UIImageButton readyBtn;
	public UILabel readyLabel;
	public GameObject switchNextLevelBtn;
	public GameObject switchPrevLevelBtn;
	/// <summary>
	/// Map id the arrow buttons step from. It is set from the room on Start and on every room
	/// update, and it is -1 after Show until the next update arrives.
	/// </summary>
	public int selectedmapid = 1;
	private RoomWindow window;
	private TweenTransform mTweenTransform;
	private bool isReady = false;
	/// <summary>
	/// mVisible tracks which way the tween last played. AutoOpen and OpenJoinable mirror bits 4 and
	/// 2 of the room flags and are recombined whenever either toggle changes.
	/// </summary>
	private bool mVisible = false;
	private bool AutoOpen = false;
	private bool OpenJoinable = false;	

	public void Awake()
	{
		// Awake runs once per component, so each click handler is attached only once. The parent
		// RoomWindow is cached here so map ids can be pushed into it.
		mTweenTransform = gameObject.GetComponent<TweenTransform>();
		window = NGUITools.FindInParents<RoomWindow>(gameObject);
		UIEventListener.Get(balanceSwitch.gameObject).onClick += onBalanceSwitch;
		UIEventListener.Get(openJoin.gameObject).onClick += onJoin;
		UIEventListener.Get(invitePlayerBtn).onClick += onInvitePlayer;
		UIEventListener.Get(openAdminBtn).onClick += onOpenAdmin;
		UIEventListener.Get(readyBtn.gameObject).onClick += onReady;
		UIEventListener.Get(switchNextLevelBtn).onClick += onSwitchNextLevel;
		UIEventListener.Get (switchPrevLevelBtn).onClick += onSwitchPrevLevel;
	}
	
	public void OnEnable()
	{
		// Every subscription here is undone in OnDisable; the event is reached through the
		// FightManager type, so without that removal it would keep calling a hidden panel.
		FightManager.onRoomInfoChanged += onRoomInfoChanged;
		modes.onSelectionChange += OnModeChanged;
		playerLimits.onSelectionChange += OnPlayerLimit;

		// Just update information
		if(null != CurrentRoom.instance.roomInfo)
			onRoomInfoChanged();
	}
	
	public void Start()
	{
		// 游戏模式
		List<string> modesNames = new List<string>();
		int selectIndex = 1; // 将选中的选择呢默认值设置为团队竞技
		int gamemode = 3; // 当前选中的模式id
		// Without room info the defaults above stand and the ready label keeps its scene text.
		if(null != CurrentRoom.instance.roomInfo) {
			
			// 选中当前模式
			gamemode = CurrentRoom.instance.roomInfo.gamemode;
			selectedmapid = CurrentRoom.instance.mapid;

			if(CurrentRoom.instance.isOwner(UserManager.GetUserId())) {
				readyLabel.text = TextPool.Get(125); // 准备
			}
			else {
				readyLabel.text = TextPool.Get(124); // 进入房间
			}
			readyBtn.isEnabled = true;
		}

		// 初始化游戏模式多选框
		foreach(KeyValuePair<string, GameMode> pairs in CsGameRuleMgr.instance.GetGameModesByNameMap())
		{
			if(pairs.Value.id == gamemode) {
				selectIndex = modesNames.Count;
			}
			modesNames.Add(pairs.Key);
		}
		modes.items = modesNames;
		modes.selection = modesNames[selectIndex];
		
		// 玩家数量
		List<string> limitNames = new List<string>();


		foreach(KeyValuePair<string, MemberLimit> pairs in CsGameRuleMgr.instance.GetLimitByNameMap())
		{
			limitNames.Add(pairs.Key);
		}
		playerLimits.items = limitNames;
		// The first limit entry shows until a room update selects the room's own limit.
		playerLimits.selection = limitNames[0];
	}

	public void OnDisable()
	{
		FightManager.onRoomInfoChanged -= onRoomInfoChanged;
		modes.onSelectionChange -= OnModeChanged;
		playerLimits.onSelectionChange -= OnPlayerLimit;
	}

	private void OnModeChanged(string selectVal)
	{
		// Non-owners can move the popup locally, but nothing is written or sent.
		if (!CurrentRoom.instance.isOwner(UserManager.GetUserId()))
			return;
			
		int mode = CsGameRuleMgr.instance.getMode(selectVal).id;
        CurrentRoom.instance.roomInfo.gamemode = mode;
        FightManager.ChangeRoom();
	}
	
	private void OnPlayerLimit(string limit)
	{
		if(isReady)
			return;
		if (!CurrentRoom.instance.isOwner(UserManager.GetUserId()))
			return;
		
		CurrentRoom cur = CurrentRoom.instance;
		int curLimit = CsGameRuleMgr.instance.getLimit(limit).limit;
		// For example, with 5 players a choice of 4 is ignored, and choosing 8 when the room
		// already allows 8 sends nothing. Only a limit that is larger than the player count and
		// different from the current one is sent.
		if(cur.getUserSize() < curLimit && curLimit != CurrentRoom.instance.playerLimits)
		{
			CurrentRoom.instance.roomInfo.playerlimits = curLimit;
			FightManager.ChangeRoom();
		}
	}
	
	public void onBalanceSwitch(GameObject sender)
	{
        if (isReady)
            return;

		if (!CurrentRoom.instance.isOwner(UserManager.GetUserId()))
			return;
		// Each click flips auto-open and rebuilds the whole flags value from both toggles:
		// auto-open on with open-join on gives 4 | 2 = 6. Other bits of the flags are not carried
		// over.
		AutoOpen = !AutoOpen;		
		int mask = 0;
		if(AutoOpen)
			mask = 4;

		balanceSwitch.isPressed = AutoOpen;
		CurrentRoom.instance.roomInfo.flags = mask | (OpenJoinable?2:0);
		FightManager.ChangeRoom();
	}
	
	public void onJoin(GameObject sender)
	{
		if(isReady)
			return;
		if (!CurrentRoom.instance.isOwner(UserManager.GetUserId()))
			return;
		
		// Mirror of onBalanceSwitch, with bit 2 toggled and bit 4 taken from AutoOpen.
		OpenJoinable = !OpenJoinable;
		int mask = 0;

		if(OpenJoinable)
			mask = 2;

		openJoin.isPressed = OpenJoinable;
		CurrentRoom.instance.roomInfo.flags = mask | (AutoOpen?4:0);

		FightManager.ChangeRoom();
	}
	
	private void onReady(GameObject sender)
	{	
		// Anyone can ready up only on a map with status 1.
		Map map = CsGameRuleMgr.instance.getMap(CurrentRoom.instance.mapid);
		if(null == map || map.status != 1) {
			Callboard.Show(83); // 此地图暂时维护不开。请选择其他地图
			return;
		}
		
		if(CurrentRoom.instance.isOwner(UserManager.GetUserId())) {
			// Counts players on sides 1 and 2 whose flags share a bit with 5, while readys totals
			// all players on both sides. The owner passes only if each side has at least one such
			// player and every player has one. Example: 3 and 2 players, all flagged, give readys
			// 5 and police + terrist 5.
			int police = 0;
			int terrist = 0;
			int readys = 0;
			LinkedList<BattleSidePlayer> data = CurrentRoom.instance.GetPlayers(1); // 警方玩家
			foreach (BattleSidePlayer side in data) {
				if ((side.playerInfo.flags & 5) != 0)
					police++;
			}
			
			readys += data.Count;
			data = CurrentRoom.instance.GetPlayers(2); // 匪军玩家
			foreach (BattleSidePlayer side in data) {
				if ((side.playerInfo.flags & 5) != 0)
					terrist++;
			}
			readys += data.Count;

			if(police == 0 || terrist == 0) {
				Callboard.Show(146); // 每一方要有玩家才能开始
				return;
			}
			else if(readys != police+terrist) {
				Callboard.Show(147); // 所有玩家已经准备，可以开始游戏
				return;
			}
		}
		
		// Sends state 1 when becoming ready and 0 when cancelling, together with the room id.
		isReady = !isReady;
		int state = 0;
		if(isReady)
			state = 1;

        FightManager.Ready(state, CurrentRoom.instance.id);// Ready
	}

	private void onSwitchNextLevel(GameObject sender)	
	{
		if(!CurrentRoom.instance.isOwner(UserManager.GetUserId())) {
			Callboard.Show(39); // 只有房主才能进行此操作
			return;
		}

		// The walk starts from selectedmapid rather than the room's map, so repeated clicks
		// continue from the last selection.
		LinkedListNode<int> curMap = CsGameRuleMgr.instance.GetNodeMap(selectedmapid);
		CurrentRoom curRoom = CurrentRoom.instance;
		LinkedListNode<int> nextMap = null;
		// The loop walks the map list until it reaches a map with status 1; back at the room's map
		// none is open, and the map stays.
		while(true)
		{
			nextMap = CsGameRuleMgr.instance.GetNextMap(curMap);
			Map map = CsGameRuleMgr.instance.getMap(nextMap.Value);
			// selectedmapid follows every step, so an early return leaves it equal to the room's
			// own map id.
			selectedmapid = nextMap.Value;
			if(null != map && 1 == map.status) {
				break;
			}
			if(selectedmapid == curRoom.mapid)
				return;
			curMap = nextMap;
		}
		selectedmapid = nextMap.Value;
		curRoom.roomInfo.mapid = selectedmapid;
		FightManager.ChangeRoom();
	}

	private void onSwitchPrevLevel(GameObject sender)	
	{
		if(!CurrentRoom.instance.isOwner(UserManager.GetUserId())) {
			Callboard.Show(39); // 只有房主才能进行此操作
			return;
		}
		
		// Same walk as onSwitchNextLevel, but backwards through GetPrevMap.
		LinkedListNode<int> curMap = CsGameRuleMgr.instance.GetNodeMap(selectedmapid);
		CurrentRoom curRoom = CurrentRoom.instance;
		LinkedListNode<int> nextMap = null;
		while(true)
		{
			nextMap = CsGameRuleMgr.instance.GetPrevMap(curMap);
			Map map = CsGameRuleMgr.instance.getMap(nextMap.Value);
			selectedmapid = nextMap.Value;
			if(null != map && 1 == map.status) {
				break;
			}
			if(selectedmapid == curRoom.mapid)
				return;
			curMap = nextMap;
		}
		selectedmapid = nextMap.Value;
		curRoom.roomInfo.mapid = selectedmapid;
		FightManager.ChangeRoom();
	}

	public IEnumerator delayedswitchLevel(int id)
	{
		// Waits one frame before pushing selectedmapid into the window.
		yield return 0; // wait for everything to initialize
		window.mapid = selectedmapid;
	}

	public void onRoomInfoChanged()
	{
		// Pulls the room's map, mode, limit and flags into the panel. The ready label depends on
		// ownership, and the button ends up enabled either way.
		selectedmapid = CurrentRoom.instance.mapid;
		window.mapid = selectedmapid;
		modes.RawSetSelection(CsGameRuleMgr.instance.getMode(CurrentRoom.instance.gamemode).name);
		playerLimits.RawSetSelection(CsGameRuleMgr.instance.GetMemberLimit(CurrentRoom.instance.playerLimits).name);

		// Rebuilding the toggles from the room flags lets the next toggle click combine with the
		// server's values.
		AutoOpen = ((CurrentRoom.instance.flags & 4) > 0);
		OpenJoinable = ((CurrentRoom.instance.flags & 2) > 0);
		
		if(!CurrentRoom.instance.isOwner(UserManager.GetUserId())) {
			readyBtn.isEnabled = true;
			readyLabel.text = TextPool.Get(124); // 进入房间
		}
		else {
			readyLabel.text = TextPool.Get(125); // 准备
			readyBtn.isEnabled = true;
		}
	}
	
	public void Toggle()
	{
		mVisible = !mVisible;
		// Plays the tween forward when becoming visible and backward when hiding.
		mTweenTransform.Play(mVisible);
	}
	public void Show()
	{
		// Opening resets the local state: not ready, auto-open off, open-join on, and no selected
		// map until room info arrives.
		isReady = false;
		mVisible = true;
		AutoOpen = false;
		OpenJoinable = true;
		selectedmapid = -1;
		mTweenTransform.Play(mVisible);
	}
	public void Hide()
	{
		mVisible = false;
		mTweenTransform.Play(mVisible);
	}

	public void onInvitePlayer(GameObject sender)
	{
	}

	public void onOpenAdmin(GameObject sender)
	{
		// Only the owner may open the admin panel; others get a notice instead.
		if(!CurrentRoom.instance.isOwner(UserManager.GetUserId())) {
			Callboard.Show(39); // 只有房主才能进行此操作
			return;
		}

		Toggle();
	}
}
