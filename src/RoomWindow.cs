/*
 * Main room screen: it draws both sides' player lists, the map preview, the mode label, the title,
 * the password and the player-limit slider from CurrentRoom. Owner actions (map stepping, mode
 * choice, limit, auto-aim) edit roomInfo or the flags and go to FightManager. Room updates start
 * the base Render coroutine, which runs RenderTask; isUpdating and delayRendering fold any update
 * that arrives mid-render into one more pass. SynControls sets button states by ownership and can
 * start a five-second ReadCountdown that readies the player automatically. readyIndex acts as a
 * token so only the newest countdown keeps running, and disabling the window unsubscribes every
 * handler and clears the room chat messages.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex;
using com.syvanex.chat;
using com.syvanex.data;
using com.syvanex.fight;
using com.syvanex.login;
using com.syvanex.room;
using com.syvanex.user;

public class RoomWindow : Window
{
	private const int CountDownReady = 5;

	public BattleSide police;
	public BattleSide terrist;
	public LevelPreview Preview;
	public UIImageButton invite;
	public UIImageButton ready;
	public UILabel readyLabel;
	public UIImageButton switchPrev;
	public UIImageButton switchNext;
	public UIImageButton cutin;
	public UIImageButton autoAim;
	public UIButton mode;
	public UIButton chat;
	public UILabel modeLabel;
	public SpliterBar playerLimit;	
	public UIButton changeTeam;
	public GameObject inBattle;

	public GameObject titleBtn;
	public UILabel modeTitle;
	public GameObject keyBtn;
	public UILabel keyLbl;
	public GameObject operatePanel;
	public GameObject observePanel;
	public GameObject titlePanel;
	public GameObject titlePersonPanel;

	[HideInInspector]
	public int mapid = 0;
	/// <summary>
	/// isUpdating is true only while the side lists are drawn, and delayRendering records an update
	/// that arrived during that time. readyIndex is the token of the running countdown, or 0 when
	/// none runs.
	/// </summary>
	private bool isUpdating = false;
	private int readyIndex;
	private bool delayRendering;

	public override void Awake()
	{
		base.Awake();
		UIEventListener.Get(invite.gameObject).onClick += OnInvite;
		UIEventListener.Get(ready.gameObject).onClick += OnReady;
		UIEventListener.Get(switchPrev.gameObject).onClick += OnSwitchPrev;
		UIEventListener.Get(switchNext.gameObject).onClick += OnSwitchNext;		
		UIEventListener.Get(cutin.gameObject).onClick += OnCutIn;
		UIEventListener.Get(autoAim.gameObject).onClick += OnAutoAim;
		UIEventListener.Get(mode.gameObject).onClick += OnMode;
		UIEventListener.Get(chat.gameObject).onClick += OnChat;
		UIEventListener.Get(changeTeam.gameObject).onClick += OnChangeTeam;
		UIEventListener.Get (titleBtn.gameObject).onClick += OnTitle;
		UIEventListener.Get (keyBtn.gameObject).onClick += OnKey;
		
		playerLimit.Set(8, 2, 8, 2);
		playerLimit.Changed += OnPlayerLimitChanged;
	}
	
	public void OnEnable()
	{
		// Shows the label for mode 3 with equipment limit 0 until the room's own mode is rendered.
		SetModeLabel(3, 0);

		// The in-battle marker starts from whether the room has already started.
		inBattle.SetActive(FightManager.IsRoomStarted(CurrentRoom.instance.id));
		FightManager.onRoomInfoChanged += onRoomInfoChanged;
		FightManager.onKickout += onKickout;
		FightManager.onQuit += onQuit;
		WindowMgr.onWindowChanged += onWindowChanged;

		FightManager.onTeamMessage += onRoomMessage;
		FightManager.OnCountDown += OnCountDown;
		
	}

	private void OnPlayerLimitChanged(int limits)
	{
		RoomInfo info = CurrentRoom.instance.roomInfo;
		if(null != info && limits != CurrentRoom.instance.playerLimits) {
			// Rejects a limit below twice MaxSideMemebers and snaps the slider back to roomInfo's
			// value. Example: with 3 on the larger side, a limit of 4 is refused (6 > 4), while 6
			// is sent.
			if(CurrentRoom.instance.MaxSideMemebers * 2 > limits) { // 每个队至少2人
				Callboard.Show(104); // 房间人数不能少于每个队至少2人
				playerLimit.Set(info.playerlimits);
				return;
			}
			info.playerlimits = limits;
			FightManager.ChangeRoom();
		}
	}

	private void onRoomInfoChanged()
	{
		mapid = CurrentRoom.instance.mapid;
		// A render already under way picks up this update through delayRendering instead of a
		// second coroutine starting.
		if (isUpdating == true) 
        {
			delayRendering = true;
			return;
		}
		StartCoroutine(Render());
	}	

	protected override IEnumerator RenderTask()
	{
		// Nothing is drawn until IsPrepared, from the base Window, returns true.
		if (!IsPrepared())
			yield break;
		
		if(isUpdating == true) {
			delayRendering = true;
			yield break;
		}
		// With room info, the room's map wins; otherwise the mapid pushed in from outside is kept.
		if(CurrentRoom.instance.roomInfo != null)
			mapid = CurrentRoom.instance.mapid;
		if(mapid == 0)
			yield break;
		Preview.SetMapId(mapid);
		
		// Controls are synced before the empty-room exit, so labels and buttons refresh even with
		// no players.
		SynControls();
		LinkedList<BattleSidePlayer> policedata = CurrentRoom.instance.GetPlayers(1);
		LinkedList<BattleSidePlayer> terristdata = CurrentRoom.instance.GetPlayers(2);

		// With no players on either side, the observer panels are left as they are.
		if(policedata.Count + terristdata.Count == 0)
		{
			yield break;
		}
		isUpdating = true;
		// BattleSide.Render takes arrays, so each linked list is copied first.
		BattleSidePlayer[] policeArray = new BattleSidePlayer[policedata.Count];
		policedata.CopyTo(policeArray, 0);
		police.Render(policeArray);

		BattleSidePlayer[] terristArray = new BattleSidePlayer[terristdata.Count];
		terristdata.CopyTo(terristArray, 0);
		terrist.Render(terristArray);

		isUpdating = false;
		// An update that arrived while the sides were drawn triggers one more full pass, which
		// this coroutine waits for before setting the observer panels.
		if(delayRendering) {
			delayRendering = false;
			// render recursive
			yield return StartCoroutine(Render());
		}
		bool oberver = CurrentRoom.instance.isObserver;

		// Observers get the observe panel in place of the operate panel and the title button.
		operatePanel.SetActive(!oberver);
		titleBtn.SetActive(!oberver);
		observePanel.SetActive(oberver);
	}

	public override void OnDisable()
	{
		// Besides releasing the base window and clearing both side lists, resetting readyIndex to
		// 0 makes any countdown loop still running stop at its next tick.
		base.Release ();

		police.Reset();
		terrist.Reset();

		FightManager.onRoomInfoChanged -= onRoomInfoChanged;
		FightManager.onKickout -= onKickout;
		FightManager.onQuit -= onQuit;
		WindowMgr.onWindowChanged -= onWindowChanged;

		FightManager.onTeamMessage -= onRoomMessage;
		FightManager.OnCountDown -= OnCountDown;
		isUpdating = false;
		readyIndex = 0;
		mapid = 1;
		inBattle.SetActive(false);
		TalkManager.ClearRoomMsgs();
	}

	private void onRoomMessage(int roleId, string content) 
	{
		// The message goes to the terrorist side only when the police side's handler returns
		// false.
		if(false == police.onRoomMessage(roleId, content))
            terrist.onRoomMessage(roleId, content);
	}

	public override void ResetWindowState()
	{
		// Resetting the window state leaves the room on the server.
		FightManager.Quit(CurrentRoom.instance.id);
	}

	private static void onKickout()
	{
		WindowMgr.LoadWindow("LobbyWindow");
	}

	private void onWindowChanged(Window window)
	{
		// Any window change makes this client quit the room and clear CurrentRoom.
		FightManager.Quit(CurrentRoom.instance.id);
		CurrentRoom.Reset();
	}

	private void onQuit()
	{
		// A quit event hides this window and clears CurrentRoom.
		WindowMgr.Hide(this);
		CurrentRoom.Reset();
	}

	public void Start()
	{
		if(CurrentRoom.instance.roomInfo != null) {
			// The owner sees text 125 and others see text 124 until SynControls takes over the
			// label.
			readyLabel.text = this.IsOwner ? TextPool.Get(125) : TextPool.Get(124);
		}
	}

	private void SynControls()
	{
		modeTitle.text = CurrentRoom.instance.Title;
		keyLbl.text = CurrentRoom.instance.Password;
		bool isSingle = CurrentRoom.instance.IsSingle;
		titlePanel.SetActive(!isSingle);
		titlePersonPanel.SetActive(isSingle);
		playerLimit.Set(CurrentRoom.instance.playerLimits);
		SetModeLabel(CurrentRoom.instance.gamemode, CurrentRoom.instance.equiplimitid);
		RoomStatus status = FightManager.GetRoomStatus(CurrentRoom.instance.id);
		if(null != status) {
			// The in-battle marker is updated only when a room status exists.
			inBattle.SetActive(status.status == 1);
		}
		
		if(!this.IsOwner) {
		    // Non-owners have the map arrows, auto-aim and cut-in disabled, while ready stays
		    // clickable. Ready players see text 126. When no countdown runs, a room in battle
		    // shows 124; otherwise a countdown starts if isCoutDownReady allows it. When a
		    // countdown does run, 124 is set here until its next tick rewrites the label.
		    EnableButton(false);
			ready.isEnabled = true;
			PressButtons();
			FixButtons();

			if(this.IsReady)
				readyLabel.text = TextPool.Get(126);
			else if(readyIndex == 0) {
				if(null != status && status.status == 1) {
					readyLabel.text = TextPool.Get(124);
				}
				else if(isCoutDownReady) {
					StartCoroutine(ReadCountdown(124, 5));
				}
			}
			else
				readyLabel.text = TextPool.Get(124);
	    }
		else {
			// The owner path clears the countdown token first, so no countdown started before
			// survives into it.
			readyIndex = 0;
			readyLabel.text = TextPool.Get(125); // 准备

			EnableButton(true);
			FixButtons();
			PressButtons();
			
			bool matchable = CurrentRoom.instance.IsMatchable;

			// Rooms that are not matchable stop here, with ready enabled and no countdown.
			if(false == matchable) {
				ready.isEnabled = true;
				return;
			}
            bool rdy = CurrentRoom.instance.IsReadyExcept(UserManager.GetUserId());
			ready.isEnabled = true;
			// The owner auto-readies after five seconds only when every other player is ready, no
			// dialog or form is open, and the room is full.
			if(enabled && rdy && this.IsDialogFormEmpty && CurrentRoom.instance.IsFull)
				StartCoroutine(ReadCountdown(125, 5));
		}
	}

	private void PressButtons()
	{
		// Pressed states mirror the room's joinable and auto-aim flags.
		cutin.isPressed = CurrentRoom.instance.isJoinable;
		autoAim.isPressed = CurrentRoom.instance.isAutioAim;
	}

	private void EnableButton(bool enable)
	{
		switchPrev.isEnabled = switchNext.isEnabled = enable;
	    autoAim.isEnabled = enable;
		cutin.isEnabled = enable;
	}

    private void FixButtons()
    {
        mode.isEnabled = this.IsOwner;
    }

    /// <summary>
    /// Both properties are recomputed from CurrentRoom on every read, so they follow ownership and
    /// ready changes at once.
    /// </summary>
    private bool IsOwner { get { return CurrentRoom.instance.isOwner(UserManager.GetUserId()); } }
    private bool IsReady { get { return CurrentRoom.instance.isReady(UserManager.GetUserId()); } }

	//Listeners ===============================
	private void OnInvite(GameObject sender)
	{
		int selfId = UserManager.GetUserId();
		GiftPersonDialog.Show(GiftPersonDialog.Style.Invite_Room);
	}

	private void OnReady(GameObject sender)
	{
		Map map = CsGameRuleMgr.instance.getMap(CurrentRoom.instance.mapid);
		if(null == map || map.status != 1) {
			Callboard.Show(83); // 此地图暂时维护不开。请选择其他地图
			return;
		}
		if(CurrentRoom.instance.isOwner(UserManager.GetUserId())) {
			// In rooms that are not single-player, the owner needs players on both sides. The
			// owner also needs every other player ready before the owner's own ready state is
			// flipped.
			if (CurrentRoom.instance.IsSingle == false)
            {
				LinkedList<BattleSidePlayer> play = CurrentRoom.instance.GetPlayers(1);
				LinkedList<BattleSidePlayer> terr = CurrentRoom.instance.GetPlayers(2);
				if (play.Count == 0 || terr.Count == 0) {
					Callboard.Show(146); // 每一方要有玩家才能开始
					return;
	            }
			}

			if(!CurrentRoom.instance.IsReadyExcept(UserManager.GetUserId())) {
				Callboard.Show(147); // 所有玩家已经准备，可以开始游戏
				return;
			}
		}
		Ready(!IsReady);
	}

	private void OnSwitchPrev(GameObject sender)
	{
		if(!IsOwner) {
			Callboard.Show(39); // 只有房主才能进行此操作
			return;
		}

		int next = mapid;
		// Steps through maps for the current mode until one has status 1; back at the room's map
		// (or with no map for the mode) none is open, and the map stays.
		while(true)
		{
			next = CsGameRuleMgr.instance.GetPrevMapId(next, CurrentRoom.instance.gamemode);
			Map map = CsGameRuleMgr.instance.getMap(next);
			if(null != map && 1 == map.status) {
				break;
			}
			// A result of -1 from GetPrevMapId means the mode has no map, and the search ends.
			if(next == mapid || next == -1)
				return;
		}
		ChangeMap(next);
	}
	
	private void OnSwitchNext(GameObject sender)
	{
		if(!IsOwner) {
			Callboard.Show(39); // 只有房主才能进行此操作
			return;
		}

		int next = mapid;
		while(true)
		{
			// Same search as OnSwitchPrev, stepping forward through GetNextMapId.
			next = CsGameRuleMgr.instance.GetNextMapId(next, CurrentRoom.instance.gamemode);
			Map map = CsGameRuleMgr.instance.getMap(next);
			if(null != map && 1 == map.status) {
				break;
			}
			if(next == mapid || next == -1)
				return;
		}
		ChangeMap(next);
	}

	private void OnBalance(GameObject sender)
	{
	}

	private void OnCutIn(GameObject sender)
	{
	}

	private void OnAutoAim(GameObject sender)
	{
		// Only an owner who is not ready may toggle. The negated auto-aim value is sent with the
		// unchanged joinable flag, and the button shows it before any reply.
		if (this.IsReady || !this.IsOwner)
			return;
		bool joinable = !CurrentRoom.instance.isAutioAim;
		autoAim.isPressed = joinable;
		FightManager.ChangeFlags(CurrentRoom.instance.isJoinable, joinable);
	}
	
	private void OnMode(GameObject sender)
	{
		// The static flag is set before the dialog loads, and the choice comes back through
		// ModeSelected.
		ModeSelectNewDialog.isOnlineGame = true;
		ModeSelectNewDialog mode = (ModeSelectNewDialog)DialogMgr.Load("ModeSelectNew");
		if(null != mode) {
			mode.Selected = ModeSelected;
		}
	}

	private void OnChat(GameObject sender)
	{
		QuickChat chat = (QuickChat)DialogMgr.Load("QuickChat");
		if(null != chat) {
			// A chosen phrase is sent as team chat with this room's id and the user's id.
			chat.onSelected += onSelectedQuickChat;
		}
	}
	
	private void onSelectedQuickChat(string message)
	{
		GsServer.Instance.Send(new com.syvanex.chat.ChatMessageInTeam(CurrentRoom.instance.id, UserManager.GetUserId(), message));
	}	

	private void ModeSelected(int gamemode, int equiplimit)
	{
		RoomInfo current = CurrentRoom.instance.roomInfo;
		if(null != current) {
			// Nothing is sent when mode and equipment limit are unchanged. If the current map does
			// not support the new mode, the room moves to the next map id for that mode; -1 means
			// none exists, and the change is refused with roomInfo untouched.
			if(current.gamemode != gamemode || current.equiplimitid != equiplimit) {
				if(!CsGameRuleMgr.instance.isGameRuleSurpported(CurrentRoom.instance.mapid, gamemode)) {
					int mapid = CsGameRuleMgr.instance.GetNextMapId(CurrentRoom.instance.mapid, gamemode);
					if(mapid == -1) {
						Callboard.Show(103); // 这个模式没有可选的地图，请重新选择
						return;
					}
					current.mapid = mapid;
				}
				current.gamemode = gamemode;
				current.equiplimitid = equiplimit;
				FightManager.ChangeRoom();
				SetModeLabel(gamemode, equiplimit);
			}
		}
	}

	private void OnChangeTeam(GameObject sender)
	{
		int side = CurrentRoom.ReverseSide(CurrentRoom.instance.selfSide);
		// Side 4 from ReverseSide does nothing. The move is refused when the target side already
		// holds playerLimits players, for example 8 players with a limit of 8.
		if(side != 4) {
			int count = CurrentRoom.instance.GetPlayers(side).Count;
			if(count >= CurrentRoom.instance.playerLimits) {
				Callboard.Show(310); // 对方队伍人数已满
				return;
			}
			FightManager.ChangeSide(side, CurrentRoom.instance.id);
		}
	}

	private void OnTitle(GameObject go)
	{
		if(IsOwner)
		{
			InputModal inputModal = (InputModal)ModalMgr.Load("Input");
			inputModal.SetTitle();
		}
	}

	private void OnKey(GameObject go)
	{
		// Only the owner can edit the key, and only while the room is not Locked.
		if(IsOwner && !CurrentRoom.instance.Locked)
		{
			InputModal inputModal = (InputModal)ModalMgr.Load("Input");
			inputModal.SetKey();
		}
	}

	private void ChangeMap(int mapid)
	{
		// Without roomInfo, the map change is dropped.
		if(CurrentRoom.instance.roomInfo != null) {
			CurrentRoom.instance.roomInfo.mapid = mapid;
			FightManager.ChangeRoom();
		}
	}

	private void SetModeLabel(int gamemode, int equiplimit)
	{
		string modename = EquipCondition.GetModeName(gamemode, equiplimit);
		modeLabel.text = modename;
		// Each label update also hides the team-change button in single-player rooms.
		changeTeam.gameObject.SetActive(!CurrentRoom.instance.IsSingle);
	}
	
	private void Ready(bool state)
	{
		FightManager.Ready(state ? 1 : 0, CurrentRoom.instance.id);
	}

	private bool IsDialogFormEmpty{ 			
		get {
			return DialogMgr.IsEmpty && FormMgr.IsEmpty;
		}
	}

	private bool isCoutDownReady{
		get {
			// A countdown may run only while the window is enabled, no dialog or form is open and
			// the user is not ready.
			return enabled && IsDialogFormEmpty && !IsReady;
		}
	}

	/// <summary>
	/// Reads the countdown.
	/// </summary>
	/// <returns>The countdown.</returns>
	/// <param name="cd">Time Interval</param>
	private IEnumerator ReadCountdown(int textid, int cd = 5)
	{
		// The label becomes the text followed by "(n)". With cd 5 it shows 5, 4, 3, 2, 1 for one
		// second each, then calls Ready(true) on the sixth check. The loop exits early if the user
		// readies or a newer token replaces this one.
		string format = new StringBuilder(TextPool.Get(textid)).Append("({0})").ToString();

		// Each countdown takes a new token. Starting another one, or any code resetting
		// readyIndex, makes older loops stop at their next tick; only the newest clears it.
		int tmpIndex = readyIndex += 1;

		while(tmpIndex == readyIndex && !IsReady) {
			if(cd <= 0) {
				Ready(true);
				break;
			}
			readyLabel.text = string.Format(format, cd);
			yield return new WaitForSeconds(1);
			cd--;
		}
		if(tmpIndex == readyIndex)
			readyIndex = 0;
	}
	 
	private void OnCountDown()
	{
		// On a server countdown event, the owner starts the text-125 countdown only in a full
		// room. Other non-observers start the text-124 one, and observers start none.
		if(isCoutDownReady) {
			if(IsOwner) {
				if(CurrentRoom.instance.IsFull)
					StartCoroutine(ReadCountdown(125, 5));
			}
			else if (!CurrentRoom.instance.isObserver)
				StartCoroutine(ReadCountdown(124, 5));
		}
	}
}
