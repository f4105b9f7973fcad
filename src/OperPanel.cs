/*
 * Room control panel for the local player. Render reads the current room each time it is called
 * and sets the password, player limit, coins, PvE reward count, the mode button or watch-limit
 * toggle, the in-battle marker, auto-aim and the ready label. Owner actions (map switch, mode,
 * player limit, auto-aim, password) write into the room info and then call
 * FightManager.ChangeRoom. Render can also start a countdown that sends ready by itself.
 * readyIndex tags each countdown, so a newer countdown, a disable or an owner render cancels older
 * ones.
 */
using com.syvanex.room;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class OperPanel : MonoBehaviour
{
	/// <summary>
	/// Denominator of the reward counter; for example, 2 remaining times shows "2/3".
	/// </summary>
	public const int MAX_REWARD = 3;
	
	public UILabel rewards;

	/// <summary>
	/// Default number of seconds a ready countdown runs before it sends ready.
	/// </summary>
	protected const int CountDownReady = 5;
	
	public UIImageButton switchPrev;
	public UIImageButton switchNext;
	public SpliterBar playerLimit;
	public UIImageButton autoAim;
	public GameObject keyBtn;
	public UILabel keyLabel;
	public UIButton chat;

	public UIButton mode;
	public UILabel modeLabel;

	public UIImageButton invite;
	public UIImageButton ready;
	public UILabel readyLabel;

	public GameObject inBattle;
	public UIButton buyCoin;
	public UILabel coins;

	public UIButton watchLimit;
	public UILabel watchLabel;

	/// <summary>
	/// Token of the running ready countdown, with 0 meaning none; each countdown takes the next
	/// value and stops once the field no longer matches its own.
	/// </summary>
	protected int readyIndex = 0;
	
	protected int mapid { get { return CurrentRoom.instance.mapid; } }

	protected virtual void Awake()
	{
		UIEventListener.Get(switchPrev.gameObject).onClick += OnSwitchPrev;
		UIEventListener.Get(switchNext.gameObject).onClick += OnSwitchNext;
		UIEventListener.Get(keyBtn.gameObject).onClick += OnKey;
		UIEventListener.Get(autoAim.gameObject).onClick += OnAutoAim;
		UIEventListener.Get(chat.gameObject).onClick += OnChat;
		UIEventListener.Get(mode.gameObject).onClick += OnMode;
		UIEventListener.Get(invite.gameObject).onClick += OnInvite;
		UIEventListener.Get(ready.gameObject).onClick += OnReady;

		if (playerLimit != null)
		{
			playerLimit.Set(8, 2, 8, 2);
			playerLimit.Changed += OnPlayerLimitChanged;
		}

		if (rewards != null)
		{
			// The click is bound to the label's parent, so the whole reward widget opens the PvE
			// notice.
			UIEventListener.Get(rewards.transform.parent.gameObject).onClick += OnRewards;
		}

		if (buyCoin != null)
		{
			UIEventListener.Get(buyCoin.gameObject).onClick += OnBuyCoin;
		}

		if (watchLimit != null)
		{
			UIEventListener.Get(watchLimit.gameObject).onClick += OnWatchLimit;
		}
	}

	protected virtual void OnEnable()
	{
		FightManager.PveRewardTimeChanged += OnPveRewardTimeChanged;
		DepotManager.onPackageChanged += onItemAdded;
	}

	protected virtual void OnDisable()
	{
		FightManager.PveRewardTimeChanged -= OnPveRewardTimeChanged;
		DepotManager.onPackageChanged -= onItemAdded;
		inBattle.SetActive(false);
		// A countdown still running then finds a different token and ends without sending ready.
		readyIndex = 0;
	}

	private void OnPveRewardTimeChanged(int times) 
	{
		if (rewards != null)
		{
			rewards.text = string.Format("{0}/{1}", times, MAX_REWARD);
			// Red when no reward times are left (0 or below).
			rewards.color = times > 0 ? Color.white : Color.red;
		}
	}

	private void OnRewards(GameObject go)
	{
		TablePVEPanel.TryNotice(true);
	}

	private void onItemAdded(LinkedList<com.syvanex.item.Item> items, int code)
	{
		foreach (com.syvanex.item.Item item in items)
		{
			// Only item 1004, the same id Render counts, updates the coin label, and the first
			// match ends the scan.
			if (item.id == 1004 && coins != null)
			{
				coins.text = string.Format("x{0}", item.subcount);
				break;
			}
		}
	}
	
	private void OnBuyCoin(GameObject go)
	{
		PurchaseDialog.Show(PurchaseDialog.Type.Coin_Reborn);
	}

	private void OnWatchLimit(GameObject go)
	{
		// Sends the inverse of the current watch limit, so each click toggles it.
		FightManager.LimitWatch(!CurrentRoom.instance.WatchLimit);
	}

	public virtual void Render()
	{
		keyLabel.text = CurrentRoom.instance.Password;
		
		if (playerLimit != null)
		{
			playerLimit.Set(CurrentRoom.instance.playerLimits);
			// Non-owners see the limit but cannot change it.
			playerLimit.locked = !IsOwner;
		}
		
		if (coins != null)
		{
			int count = DepotManager.GetItemCount(1004);
			coins.text = string.Format("x{0}", count);
		}

		OnPveRewardTimeChanged(FightManager.PveRewardTimes);
		
		if (CurrentRoom.instance.IsHideSeek)
		{
			// Hide-and-seek rooms swap the mode button for the watch-limit toggle, whose label
			// uses concept 133 when limited and 132 when not.
			mode.gameObject.SetActive(false);
			if (watchLimit != null)
			{
				watchLimit.gameObject.SetActive(true);
				watchLabel.text = TextPool.GetConcept(CurrentRoom.instance.WatchLimit ? 133 : 132);
			}
		}
		else
		{
			// The mode button is hidden in PvE rooms.
			mode.gameObject.SetActive(!CurrentRoom.instance.IsPvE);
			SetModeLabel(CurrentRoom.instance.gamemode, CurrentRoom.instance.equiplimitid);
			if (watchLimit != null)
			{
				watchLimit.gameObject.SetActive(false);
			}
		}

		com.syvanex.fight.RoomStatus status = FightManager.GetRoomStatus(CurrentRoom.instance.id);
		if (status != null)
		{
			// Status 1 shows the in-battle marker; a missing status hides it.
			inBattle.SetActive(status.status == 1);
		}
		else
		{
			inBattle.SetActive(false);
		}

		autoAim.isPressed = CurrentRoom.instance.isAutioAim;
		// For non-owners the label shows text 126 when ready. With no countdown running it shows
		// 124 during battle, or else starts a countdown if isCoutDownReady allows; while a
		// countdown runs it is reset to 124 until the next tick redraws it.
		if (!IsOwner)
		{
			autoAim.isEnabled = false;
			
			if (IsReady)
			{
				readyLabel.text = TextPool.Get(126);
			}
			else if (readyIndex == 0)
			{
				if (status != null && status.status == 1)
				{
					readyLabel.text = TextPool.Get(124);
				}
				else if(isCoutDownReady)
				{
					StartCoroutine(ReadCountdown(124));
				}
			}
			else
			{
				readyLabel.text = TextPool.Get(124);
			}
		}
		else
		{
			// Resetting the token cancels any running countdown; a new one starts below if the
			// conditions still hold.
			readyIndex = 0;
			
			readyLabel.text = TextPool.Get(125);
			autoAim.isEnabled = true;
			
			// Rooms that aren't matchable never get the owner's automatic countdown.
			if (!CurrentRoom.instance.IsMatchable)
			{
				return;
			}
			
			bool readied = CurrentRoom.instance.IsReadyExcept(UserManager.GetUserId());
			// The owner's countdown starts only when every other player is ready, the room is
			// full, the panel is enabled and no dialog or form is open.
			if (enabled && (readied && IsDialogFormEmpty && CurrentRoom.instance.IsFull))
			{
				StartCoroutine(ReadCountdown(125));
			}
		}
	}

	private void OnPlayerLimitChanged(int limits)
	{
		com.syvanex.room.RoomInfo info = CurrentRoom.instance.roomInfo;
		if (info != null && limits != CurrentRoom.instance.playerLimits)
		{
			// Each side needs room for the largest side; for example, with 3 members on the
			// biggest side, a limit of 5 is refused with notice 104 and the bar snaps back to the
			// stored limit, while 6 is accepted.
			if ((CurrentRoom.instance.MaxSideMemebers * 2) > limits)
			{
				Callboard.Show(104);
				playerLimit.Set(info.playerlimits);
			}
			else
			{
				info.playerlimits = limits;
				FightManager.ChangeRoom();
			}
		}
	}

	private void OnSwitchPrev(GameObject sender)
	{
		if (IsOwner)
		{
			int m = mapid;
			// Steps through maps until one has status 1; back at the room's map (or with no map
			// for this mode) none qualifies, and the map stays.
			while (true)
			{
				m = CsGameRuleMgr.instance.GetPrevMapId(m, CurrentRoom.instance.gamemode);
				com.syvanex.data.Map map = CsGameRuleMgr.instance.getMap(m);
				if (map != null && map.status == 1)
				{
					break;
				}
				if (m == mapid || m == -1)
				{
					return;
				}
			}
			ChangeMap(m);
		}
	}
	
	private void OnSwitchNext(GameObject sender)
	{
		if (IsOwner)
		{
			// Same walk as OnSwitchPrev, in the forward direction.
			int m = mapid;
			while (true)
			{
				m = CsGameRuleMgr.instance.GetNextMapId(m, CurrentRoom.instance.gamemode);
				com.syvanex.data.Map map = CsGameRuleMgr.instance.getMap(m);
				if (map != null && map.status == 1)
				{
					break;
				}
				if (m == mapid || m == -1)
				{
					return;
				}
			}
			ChangeMap(m);
		}
	}
	
	private void ChangeMap(int id)
	{
		// Without room info the map change is dropped and nothing is sent.
		if (CurrentRoom.instance.roomInfo != null)
		{
			CurrentRoom.instance.roomInfo.mapid = id;
			FightManager.ChangeRoom();
		}
	}

	private void OnKey(GameObject go)
	{
		// Only the owner of a room that isn't locked can edit the password.
		if (IsOwner && !CurrentRoom.instance.Locked)
		{
			var form = (InputModal)ModalMgr.Load("Input");
			if (form != null)
			{
				form.SetKey();
			}
		}
	}

	private void OnAutoAim(GameObject sender)
	{
		// Auto-aim can be changed only by an owner who is not ready.
		if (IsReady || !IsOwner)
		{
			return;
		}
		
		bool aim = !CurrentRoom.instance.isAutioAim;
		autoAim.isPressed = aim;
		// The joinable flag is sent unchanged next to the new aim value.
		FightManager.ChangeFlags(CurrentRoom.instance.isJoinable, aim);
	}

	private void OnChat(GameObject sender)
	{
		QuickChat action = (QuickChat)DialogMgr.Load("QuickChat");
		if (action != null)
		{
			action.onSelected += onSelectedQuickChat;
		}
	}

	private void OnMode(GameObject sender)
	{
		if (IsOwner)
		{
			// Set before loading so that the dialog lists online families.
			ModeSelectNewDialog.isOnlineGame = true;
			var form = (ModeSelectNewDialog)DialogMgr.Load("ModeSelectNew");
			if (form != null)
			{
				form.Selected = ModeSelected;
			}
		}
	}
	
	private void ModeSelected(int gamemode, int equiplimit)
	{
		com.syvanex.room.RoomInfo info = CurrentRoom.instance.roomInfo;
		// Nothing is sent when both the mode and the equip limit are unchanged.
		if (info != null && (info.gamemode != gamemode || info.equiplimitid != equiplimit))
		{
			//当前ＭＡＰ在所选游戏模式未开启，自动切到下一个最近的ＭＡＰ
			if (!CsGameRuleMgr.instance.isGameRuleSurpported(CurrentRoom.instance.mapid, gamemode))
			{
				//未开启
				int mapid = CsGameRuleMgr.instance.GetNextMapId(CurrentRoom.instance.mapid, gamemode);
				// -1 means no map fits the chosen mode, so notice 103 is shown and the room is
				// left as it was.
				if (mapid == -1)
				{
					Callboard.Show(103);
					return;
				}
				else
				{
					//改变
					info.mapid = mapid;
				}
			}
			
			info.gamemode = gamemode;
			info.equiplimitid = equiplimit;
			
			if (Judger.IsHide(gamemode))
			{
				// Hide mode forces a limit of 12 and clears the flag bit with value 8.
				info.playerlimits = 12;
				info.flags &= ~8;
			}
			FightManager.ChangeRoom();
			SetModeLabel(gamemode, equiplimit);
		}
	}

	protected virtual void OnInvite(GameObject sender)
	{
		GiftPersonDialog.Show(GiftPersonDialog.Style.Invite_Room);
	}

	private void OnReady(GameObject sender)
	{
		com.syvanex.data.Map map = CsGameRuleMgr.instance.getMap(CurrentRoom.instance.mapid);
		// This map check applies to owners and other players alike.
		if (map == null || map.status != 1)
		{
			Callboard.Show(83);
			return;
		}

		if (CurrentRoom.instance.isOwner(UserManager.GetUserId()))
		{
			// For the owner, every other player must be ready. Outside PvE, an IsSingle room needs
			// at least 2 players across both sides, and any other room needs at least one player
			// on each side.
			if (!CurrentRoom.instance.IsReadyExcept(UserManager.GetUserId()))
			{
				Callboard.Show(147);
				return;
			}

			if (!CurrentRoom.instance.IsPvE)
			{
				LinkedList<BattleSidePlayer> side1 = CurrentRoom.instance.GetPlayers(1);
				LinkedList<BattleSidePlayer> side2 = CurrentRoom.instance.GetPlayers(2);
				if (CurrentRoom.instance.IsSingle)
				{
					if ((side1.Count + side2.Count) < 2)
					{
						Callboard.Show(146);
						return;
					}
				}
				else if (side1.Count < 1 || side2.Count < 1)
				{
					Callboard.Show(146);
					return;
				}
			}
		}
		
		// Toggles: a player who is ready sends 0, and one who isn't sends 1.
		Ready(!IsReady);
	}
	
	protected virtual void Ready(bool state)
	{
		FightManager.Ready(state ? 1 : 0, CurrentRoom.instance.id);
	}

	private void onSelectedQuickChat(string message)
	{
		com.syvanex.chat.ChatMessageInTeam cm = new com.syvanex.chat.ChatMessageInTeam(CurrentRoom.instance.id,
			UserManager.GetUserId(), message);
		GsServer.Instance.Send (cm);
	}
	
	private void SetModeLabel(int gamemode, int equiplimit)
	{
		string txt = EquipCondition.GetModeName(gamemode, equiplimit);
		modeLabel.text = txt;
	}
		
	private IEnumerator ReadCountdown(int textid, int cd = CountDownReady)
    {
		// Example with the default 5: the label shows text textid followed by "(5)", then "(4)"
		// through "(1)", one per second, and at 0 Ready(true) is sent.
		string format = new StringBuilder(TextPool.Get(textid)).Append("({0})").ToString();
		// Taking a new token makes any older countdown exit at its next check.
		int tmpIndex = ++readyIndex;
		// The countdown also stops without sending once the player is already ready, for example
		// after clicking.
		while (tmpIndex == readyIndex && !IsReady)
		{
			if (cd <= 0)
			{
				Ready(true);
				break;
			}
			readyLabel.text = string.Format(format, cd);
			yield return new WaitForSeconds(1);
			--cd;
		}
		// A newer countdown keeps its index.
		if (tmpIndex == readyIndex)
		{
			readyIndex = 0;
		}
    }
		
	protected static bool IsOwner
	{
		get
		{
			return CurrentRoom.instance.isOwner(UserManager.GetUserId());
		}
	}

	protected static bool IsReady
	{
		get
		{
			return CurrentRoom.instance.isReady(UserManager.GetUserId());
		}
	}

	protected static bool IsDialogFormEmpty
	{
		get
		{
			// True only when no dialog and no form is open.
			return DialogMgr.IsEmpty && FormMgr.IsEmpty;
		}
	}

	protected bool isCoutDownReady
	{
		get
		{
			// A non-owner countdown may start only while the panel is enabled, no dialog or form
			// is open and the player is not yet ready.
			return enabled && IsDialogFormEmpty && !IsReady;
		}
	}
}
