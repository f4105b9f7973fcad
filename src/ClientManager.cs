/*
 * Turns battle messages from the room server, or from the offline robot, range and guide servers,
 * into client state. That state is the per-role records in DataPool, the spawned Warrior objects
 * kept in players, and the UI, audio and notices raised through EventManager and panel singletons.
 * Initialize registers the level-load and offline-mode listeners once; OnLevelLoaded then builds
 * the battle UI and either opens the online connection or attaches an offline server, after which
 * the public handlers and Response overloads run as messages arrive. Spawned objects come back
 * through OnRoleCreated or OnItemCreated, which register them and finish in BornOperations. The
 * robots, monsters and nativemonsters registries decide which behaviour a spawned role gets and
 * which monster messages are ignored, and Remove, ClearTPSPlayers and Destroy undo this state per
 * role, per round and per battle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;

using client;
using client.data;

using com.syvanex.data;

using com.syvanex.fight;
using com.syvanex.gclient;
using com.syvanex.generial;

public static class ClientManager
{
	/// <summary>
	/// Static events, so subscribers stay attached across battles; Destroy does not touch them.
	/// IndicatorChanged fires on every UpdateSideIndicators call. MonsterAlive carries the count of
	/// living side-2 roles, or 0 from PVERoundClear. ScoreChanged carries a role id and its new
	/// score, and FreeReliveChanged a role id. HunterIn fires with true when hunters are chosen,
	/// and HeroHunterIn when the hero is one of them. Appear fires for each finished spawn with a
	/// positive role id, and TauntNotify carries the taunting player's name.
	/// </summary>
	public static event Action IndicatorChanged;
	public static event Action<bool> HunterIn;
	public static event Action HeroHunterIn;
	public static event Action<Warrior> Appear;
	public static event Action<int> MonsterAlive;
	public static event Action<int, int> ScoreChanged;
	public static event Action<int> FreeReliveChanged;
    public static event Action<string> TauntNotify;

    /// <summary>
    /// Guards Initialize. Nothing in this class sets it back to false, so the listener registration
    /// and resets there happen once per process.
    /// </summary>
    static bool initialized = false;

	/// <summary>
	/// The single bomb object. It is assigned only in OnExplosiveCreated and nulled only in
	/// DisposeExplosive. While it is null, BombOper and BombPos ask Level to add a bomb instead of
	/// moving this one.
	/// </summary>
	static GameObject explosive = null;
	/// <summary>
	/// Set by RoundEnd and consumed by the next RoundPrepare, which then destroys every non-hero
	/// Warrior and forces a garbage collection. Destroy clears it without that cleanup.
	/// </summary>
	public static bool isBattleEndReceived;
	/// <summary>
	/// Maps a role id to its spawned Warrior. An entry can outlive its Unity object, in which case
	/// the stored reference compares equal to null. GetPlayer removes such entries when it meets
	/// them, but loops over Values elsewhere can still see them.
	/// </summary>
	static readonly Dictionary<int, Warrior> players = new Dictionary<int, Warrior>();
	/// <summary>
	/// Maps a role id to its AI level, filled by BornRobot. Remove leaves it alone, so a robot
	/// keeps its level across respawns; RoleQuit, Destroy and an offline level load clear it.
	/// OnRoleCreated reads it to attach a Robot component.
	/// </summary>
	static readonly Dictionary<int, int> robots = new Dictionary<int, int>();
	/// <summary>
	/// Position of each role's Warrior at its last kill, overwritten on every kill. Damage and
	/// monster hits aimed at roles that no longer have a Warrior use it as the hit origin.
	/// </summary>
	static readonly Dictionary<int, Vector3> diePositions = new Dictionary<int, Vector3>();
	/// <summary>
	/// Monster role ids in spawn order. Contains and Remove on a linked list are linear in the
	/// number of monsters.
	/// </summary>
	static readonly LinkedList<int> monsters = new LinkedList<int>();
	/// <summary>
	/// Monsters whose current target is the hero. Server position syncs and skill starts are
	/// ignored for them, and while online MonsterChase turns on their position upload to the
	/// server.
	/// </summary>
	static readonly HashSet<int> nativemonsters = new HashSet<int>();
	
	/// <summary>
	/// Slack for TestHit: a target's reported distance may fall up to 5 units below the locally
	/// computed one before it is reported. With a computed 30, a reported 24 is reported (24 &lt;
	/// 25) and 26 is not.
	/// </summary>
	const float TolerantSD = 5f;
	/// <summary>
	/// Length of the forward RaycastAll from the shot origin in TestHit. Obstacles farther than
	/// this from the origin are not considered.
	/// </summary>
	const float TestDistance = 100f;
	/// <summary>
	/// explosivePos is where SetExplosive places the bomb. explosiveState is 0 after a plant
	/// (operation 2) and -1 after any other bomb operation or a BombPos. It is handed to the bomb's
	/// picker and decides AExplosive.Prepare and the C4 mark.
	/// </summary>
	static Vector3 explosivePos = Vector3.zero;
	static int explosiveState = -1;
	/// <summary>
	/// Shared buffer for TestHit's report text; every use empties it first.
	/// </summary>
	static readonly StringBuilder hitsb = new StringBuilder();
	/// <summary>
	/// Server position value that means no position. MonsterChase keeps the monster's current
	/// position as destination when a message carries it.
	/// </summary>
	static readonly Vec3 UnReachable = new Vec3(-10000, -10000, -10000);

	/// <summary>
	/// Builds a new list on each call, in spawn order, of monsters whose DataPool record exists and
	/// is alive. Monsters with no record are skipped.
	/// </summary>
	public static List<int> AliveMonsters
	{
		get
		{
			List<int> list = new List<int>();
			foreach (int monsterid in monsters)
			{
				PlayerData data = DataPool.GetPlayerData(monsterid);
				if (data != null && data.Alive) list.Add(data.roleid);
			}
			return list;
		}
	}

	#region Is?

	public static bool IsRobot(int roleid)
	{
		return robots.ContainsKey(roleid);
	}

	public static bool IsMonster(int roleid)
	{
		return monsters.Contains(roleid);
	}

	public static bool IsNativeMonster(int roleid)
	{
		return nativemonsters.Contains(roleid);
	}

	#endregion

	#region Manage

	/// <summary>
	/// The first call registers the listeners and resets OperationAgent, DataPool and Status. Every
	/// later call returns at once, so no handler is ever registered twice.
	/// </summary>
	public static void Initialize()
	{
		if (!initialized) initialized = true;
		else return;

		EventManager.AddListener(Events.LoadLevelSuccess, OnLevelLoaded);
        EventManager.AddListener(OfflineEvents.RobotMode, OnRobotMode);
        EventManager.AddListener(OfflineEvents.RangeMode, OnRangeMode);
        EventManager.AddListener(OfflineEvents.GreenMode, OnGreenMode);

		EventManager.AddListener(BattleEvent.Battle_Close, OnBattleClose);
		RoomServer.Instance.LoginFailed += OnLoginFailed;

		OperationAgent.Initialize();
		DataPool.Reset();
		Status.Reset();
	}

	/// <summary>
	/// Starts the preparation phase before a round. It clears the relive wait, enables the seeker
	/// and hides state info, and the view block is shown only for hide-and-seek side 1. A biochem
	/// hero who is already a zombie goes through GameUIFacade.onEnter instead of the equipment
	/// window. Online, a user with no entry in the current room's side list is made to quit.
	/// </summary>
	public static void Prepare(int remaintime, int side)
	{
		Status.WaitingRelive = false;
		CrosshairPanel.Playing = true;

		Level.Instance.EnableSeeker();

		if (StatePanel.Instance != null)
		{
			StatePanel.Instance.ShowInfo(false);
		}

        // hideseek hider or fvfirst fvzombie, need wait
		ViewBlock.Show(DataPool.IsHideSeek && side == 1);

        PlayerData heroData = DataPool.HeroData;
        if (DataPool.IsBiochemMode && heroData != null && heroData.IsZombie)
        {
            // firstvwezombie or biosurvival, 
            // if zombiehero: no operation, select profession
            if (GameUIFacade.onEnter != null) GameUIFacade.onEnter();
        }
        else
        {
		    // Stores remaintime in Status.PrepareRemainTime and opens the window that matches the
		    // mode and side.
		    SetupEquipWindow(remaintime, side);

		    //主动隐藏队友血条
		    TeammateIndicator.Hide();
	    }

		if (Status.online)
		{
			int userId = UserManager.GetUserId();
			BattleSidePlayer room = CurrentRoom.instance.getUserInfo(userId);
			if (room == null)
			{
				Commander.Quit(userId);
			}
		}
	}
    /// <summary>
    /// Loads the "MYH" font prefab and precaches the characters of the name, so labels that show
    /// this name later already have its glyphs.
    /// </summary>
    private static void PrecacheUserName(string name)
    {
        GameObject go = AssetLoader.getResource<GameObject>("MYH");
        UIFont font = go.GetComponent<UIFont>();
        font.PrecacheText(name);
    }
	/// <summary>
	/// Entry point for a spawn message. The record is created or updated in DataPool first.
	/// Building roles are only marked joined and shown, and every other role goes to the private
	/// Born overload. The join notice is checked before joined is set, so it appears only on a
	/// role's first spawn while online. It is never shown for buildings, which are already joined,
	/// or for side-2 roles in PvE. Side indicators are refreshed on every spawn.
	/// </summary>
	public static void Born(BornData born, int bornIdx = -1)
	{
        PrecacheUserName(born.name);

		// 1, 获取新出生角色的数据
		PlayerData data = DataPool.AddPlayer(born);
		// 2, 处理创建化学建筑
		if (PVE_Building.IsBuild(born.roleid))
		{
			data.joined = true;
			PVE_Building.Show();
			BuildingHPBar.Show(data);
		}
		// 3, 处理出生角色
		else
		{
			Born(data, Status.online, bornIdx);
		}

		// reset hero state
		if (DataPool.IsHero(data.roleid))
		{
			// A hero spawn leaves observer view (viewid -1) and drops the hunter effect carried
			// over from an earlier life.
			Status.Joined = true;
			DataPool.viewid = -1;

			ACacheEffects.Remove("Zombie_Fps_Hero");
		}

		// named notice
		if (Status.online && !data.joined && !String.IsNullOrEmpty(data.name))
		{
			if (!DataPool.IsPvEMode || data.side != 2)
			{
				EventManager.Dispatch(BattleEvent.Notice_Public, new MessageNotice(325, new string[] { data.name }));
			}
		}

		// set state
		data.joined = true;

		// robot count
		UpdateSideIndicators(data);

        // 如果是在上帝模式下,更新下主角的数据
        if (DataPool.viewid == born.roleid)
        {
            EventManager.Dispatch(BattleEvent.Player_Injure, DataPool.GetPlayerData(DataPool.viewid));
        }		
	}

	/// <summary>
	/// Heals by passing the negated amount to DataPool.Damage, so a negative hpadd deals damage.
	/// The recovery effect runs only for zombies with a positive amount while online. The positive
	/// check also keeps the division below from dividing by zero.
	/// </summary>
	public static void AddHP(int roleid, float hpadd, bool isOnline = true)
	{
		PlayerData data = DataPool.Damage(roleid, -hpadd, 0, 0);
		// 僵尸加血特效
		if (data != null && data.IsZombie && hpadd > 0f && isOnline)
		{
			Warrior warrior = GetPlayer(roleid);
			if (warrior != null)
			{
				// hp here is already after the heal. With hpmax 1000, hp 800 and hpadd 50, |200 /
				// 50| = 4, clamped to 0..10, so the effect lasts 3 + 4 = 7 seconds; a heal to full
				// gives 3 seconds.
				float duration = 3f + Mathf.Clamp(Mathf.Abs((data.hpmax - data.hp)/ hpadd), 0f, 10f);
				Level.Instance.AddSkillEffect(warrior.trans, "Zombie_Recovery", duration, false);
			}
		}
	}

	/// <summary>
	/// Compares ceilings, so changes within one whole number are dropped. 99.2 and 99.9 both round
	/// up to 100 and leave hpmax unchanged, while 99.2 to 100.1 stores the new value and notifies.
	/// </summary>
	public static void MaxHP(int roleid, float maxhp)
	{
		PlayerData data = DataPool.GetPlayerData(roleid);
		if (data != null && Mathf.CeilToInt(data.hpmax) != Mathf.CeilToInt(maxhp))
		{
			data.hpmax = maxhp;
			DataPool.Notify(data);
		}
	}

	public static void ManageAI(int roleid, int robotid)
	{

	}

	/// <summary>
	/// Shows the death screen and relive countdown and sets Status.WaitingRelive. The state panel,
	/// death view and scoreboard are opened only when the panel exists and is not already active.
	/// </summary>
	public static void WaitRelive(int waittime)
	{
		GameUIFacade.ShowDeath(waittime);

        EventManager.Dispatch(BattleEvent.CountDown_Dead, new CountDown(waittime, CountDownMode.Run));

        Status.WaitingRelive = true;

		if (StatePanel.Instance != null && !StatePanel.Instance.gameObject.activeSelf)
		{
			StatePanel.Instance.Show();
			BattleDeath.Instance.View(true);

			NotifyScoreBoard();
		}
	}

	/// <summary>
	/// Applies a server weapon switch; dead or unknown roles are ignored. The hero's ammo HUD is
	/// refreshed before the Warrior check, so it updates even when no Warrior exists.
	/// </summary>
	public static void WeaponChange(int roleid, int weaponpos, int bulletnum)
	{
		PlayerData data = DataPool.GetPlayerData(roleid);
		if (data != null && data.Alive)
		{
			data.PullWeapon(weaponpos);

			if (DataPool.IsHero(roleid))
			{
				DataPool.AmmoState(data);
				EventManager.Dispatch(BattleEvent.Data_User_Equip, DataPool.HeroData);
			}

            Warrior warrior = GetPlayer(roleid);
            if (warrior == null || (!warrior.alive)) return;

            // Three cases. A grenade shows its launcher with the grenade id as ammo and bulletnum
            // as reserve. A role for which IsUnrelated is true gets the server's ammo id and no
            // counts. Otherwise bulletnum is the total and is split into clip and reserve: 120
            // with 30 in the clip gives reserve 90.
            int weaponid = data.weaponid;
			if (Judger.IsGrenade(weaponid))
			{
				ChangeWeapon(roleid, Judger.GetLauncher(weaponid), weaponid, bulletnum, -1);
			}
			else if (DataPool.IsUnrelated(roleid))
			{
				//对于不是自己的玩家，使用服务器的值
				ChangeWeapon(roleid, weaponid, data.AmmoID, -1, -1);
            }
			else
			{
                int clip = data.GetAmmoInClip(weaponpos);

				ChangeWeapon(roleid, weaponid, data.AmmoID,  bulletnum - clip, clip);
			}
		}
	}

	/// <summary>
	/// Applies a batch of position states. Packets older than the last applied server time are
	/// dropped, and equal times pass. Outside a round only hide-and-seek still syncs. Neither early
	/// return updates the timestamps.
	/// </summary>
	public static void RoleStatusSync(ScRoleStatusSync statusSync)
	{
		if (statusSync.servertime < DataPool.lastSyncServerTime) return;

		if (!Status.Rounding && !DataPool.IsHideSeek)
		{
			// 战斗已经结束，不同步角色运动信息
			return;
		}

		foreach (KeyValuePair<int, SRoleSync> rolestatus in statusSync.rolestatuses)
		{
			int roleid = rolestatus.Key;
			// Roles for which IsRelated is true are moved locally and do not take server
			// positions.
			if (DataPool.IsRelated(roleid)) continue;
			SRoleSync sync = rolestatus.Value;
			Warrior warrior;
			if (players.TryGetValue(roleid, out warrior) && warrior != null)
			{
				Transform trans = warrior.trans;
				Vector3 pos = sync.state.pos.toVector3();
				float dist = (trans.position - pos).sqrMagnitude;
				PosSyncClient syncer = warrior.cachedPosSyncClient;
				// Compares squared distance against 8 * 8. A Warrior more than 8 units from the
				// server position is snapped through Reset (10 units gives 100 > 64); closer ones
				// are blended through HandleRoleStateSync.
				if (dist > 8 * 8)
				{
					syncer.Reset(sync, statusSync.servertime);
				}
				else
				{
					syncer.HandleRoleStateSync(sync, statusSync.servertime);
				}
			}
		}

		// Stamps both clocks after the batch, so the next packet's age check and the RTT refresh
		// are measured from this one.
		DataPool.RefreshRTTI(statusSync.servertime);
		DataPool.lastSyncNativeTime = Time.time;
		DataPool.lastSyncServerTime = statusSync.servertime;
	}

	/// <summary>
	/// Handles a role leaving. The role is dropped from the robot, monster and native-monster
	/// registries and from DataPool before anything else, so data below is the removed record and
	/// may be null.
	/// </summary>
	public static void RoleQuit(int roleid)
	{
		robots.Remove(roleid);
		monsters.Remove(roleid);
		nativemonsters.Remove(roleid);

		PlayerData data = DataPool.RemovePlayer(roleid);

		if (DataPool.IsHero(roleid))
		{
			// When VoteManager.VoteRole is true for the hero, only the vote is torn down.
			// Otherwise the whole battle is shut down: the room is reset except in an online PvE
			// room, then BattleManager.Quit, spawner release and Destroy run. An analytics event
			// tagged rank, room or robot follows.
			if (VoteManager.VoteRole(roleid))
			{
				VoteManager.Destroy();
			}
			else
			{
                if (!CurrentRoom.isInOnlineGame || !CurrentRoom.instance.IsPvE)
                {
					CurrentRoom.Reset();
				}

				BattleManager.Quit(true);
				Spawner.Release(true);
				Destroy();

				// talking data
				if (RankManager.isRanking())
				{
					TalkingDataGA.OnEvent("roleQuit", "rank");
				}
				else if (CurrentRoom.instance.isMember(UserManager.GetUserId()))
                {
                    TalkingDataGA.OnEvent("roleQuit", "room");
                }
                else
                {
                    TalkingDataGA.OnEvent("roleQuit", "robot");
                }
			}
		}
		else
		{
			// For other roles the notice text depends on whether the vote kicked them out. The
			// room entry and Warrior are removed, indicators refreshed, and Player_Dead dispatched
			// with null.
			bool kickout = VoteManager.IsKickOut(roleid);
			if (kickout)
			{
				VoteManager.Destroy();
			}

			// notice: player exit
			if (data != null && !String.IsNullOrEmpty(data.name))
			{
				MessageNotice notice = new MessageNotice(kickout ? 573 : 326, new string[] { data.name });
				EventManager.Dispatch(BattleEvent.Notice_Public, notice);
			}

            CurrentRoom.instance.RemovePlayer(roleid);

			Remove(roleid);

            UpdateSideIndicators(data);

            EventManager.Dispatch(BattleEvent.Player_Dead, null);
        }

    }

	/// <summary>
	/// Stores a role's kill, death and score totals. change is computed before ScoreChange, so it
	/// compares against the old kill count. ScoreChanged fires for every known role. The hero's
	/// kill HUD updates only on a real change, and the score HUD is held back while MyKill has set
	/// Status.ScoreRolling.
	/// </summary>
	public static void Score(int roleid, int killnum, int deathtimes, int score)
	{
        // 玩家自己的名次和分数记录数据池
		PlayerData data = DataPool.GetPlayerData(roleid);
		if (data != null)
		{
			bool change = killnum != data.killnum;
			data.ScoreChange(killnum, deathtimes, score);

            if (ScoreChanged != null) ScoreChanged(roleid, data.score);

            DataPool.Kills(roleid, killnum);

			if (DataPool.IsHero(roleid))
			{
				if (change)
				{
					EventManager.Dispatch(BattleEvent.Data_User_Kills, data.killnum);
				}

				if (!Status.ScoreRolling)
				{
					EventManager.Dispatch(BattleEvent.Data_User_Score, data.score);
				}
			}
		}
	}

	/**
	 * @param remaintime 小于0表示取消保护，
	 */
	public static void AvoidDamage(int roleid, int remaintime, bool showProgressbar = true)
	{
		// Invincibility is on only for a positive remaintime, so 0 also cancels. The shield visual
		// is skipped only when the room's game mode is 14 and the warrior is on side 2. The hero's
		// progress bar starts only for a positive time.
		PlayerData data = DataPool.GetPlayerData(roleid);
		if (data != null)
		{
			data.invincible = remaintime > 0;

			Warrior warrior = GetPlayer(roleid);
			if (warrior != null)
			{
				// hide maybe zombie
				if (CurrentRoom.instance.roomInfo == null 
					|| CurrentRoom.instance.roomInfo.gamemode != 14 || warrior.side != 2) 
				{
					Shield(warrior.trans, data.invincible);
				}
			}

			// hint progress
			if (BattlePanel.Instance != null && DataPool.IsHero(roleid) && remaintime > 0)
			{
				BattlePanel.Instance.Invincible(remaintime);
			}
		}
	}
		
	/// <summary>
	/// Does nothing once Level is missing or disposed, so shield changes that arrive after teardown
	/// are dropped.
	/// </summary>
	private static void Shield(Transform host, bool invincible)
    {
		if (Level.Instance != null && !Level.Instance.disposed)
		{
            if (invincible)
            {
                Level.Instance.AddShield(host);
            }
            else
            {
                Level.Instance.RemoveShield(host);
            }
        }
    }

	/// <summary>
	/// Applies a bomb operation; the case comments below name the codes. BombPlanted becomes true
	/// on 2 and false on 5, and any other code keeps it. BombOpering is true only for 1 and 4.
	/// BombPicker is the role on 3 or 7 and -1 for every other code. OperationAgent is told before
	/// any visuals change.
	/// </summary>
	public static void BombOper(int roleid, int operate)
	{
        if (operate == 2)
        {
            Status.BombPlanted = true;
        }
        else if (operate == 5)
        {
            Status.BombPlanted = false;
        }
		Status.BombOperator = roleid;
		Status.BombOpering = operate == 1 || 4 == operate;

		OperationAgent.BombResponse(roleid, operate);

		// hide or show explosive
		explosiveState = operate == 2 ? 0 : -1;

		// pick/drop
		if (operate == 3)
		{
			Status.BombPicker = roleid;
		}
		else
		{
			Status.BombPicker = operate == 7 ? roleid : -1;
		}

		// A non-hero Warrior carries the C4 mark only while it holds the bomb and shares the
		// hero's side; the hero's own Warrior is not changed here.
		if (!DataPool.IsHero(roleid))
		{
			Warrior warrior = GetPlayer(roleid);
			if (warrior != null)
			{
				if (warrior.roleid == Status.BombPicker && warrior.side == DataPool.HeroSide)
				{
					warrior.AttachC4Mark();
				}
				else
				{
					warrior.RemoveC4Mark();
				}
			}
		}

		switch (operate)
		{
			// plant
			case 1:
				// Puts fixed weapon and ammo ids in the role's hands while planting. Codes 2 and 3
				// return to the recorded weapon through RestoreWeapon.
				ChangeWeapon(roleid, 711021, 711011, -1, -1);
				break;
			// pickup
			case 3:
				RestoreWeapon(roleid);
				break;
			// planted
			case 2:
				EventManager.Dispatch(BattleEvent.Notice_Public, new MessageNotice(1011, new string[0]));
				AudioSystem("Bomb_Plant");
				// With no bomb object yet, Level is asked to add one. Otherwise the existing one
				// is moved to explosivePos and shown, with explosiveState already set to 0 above.
				if (explosive == null)
				{
					Level.Instance.AddExplosive();
				}
				else
				{
					SetExplosive(true);
				}
				RestoreWeapon(roleid);

				// The round countdown restarts with the rule's blast time.
				EventManager.Dispatch(BattleEvent.CountDown_Round, new CountDown(DataPool.CurrentGameRule.boomBlastTime, CountDownMode.Run));

				break;
			// defusing
			case 4:
				
				break;
			// defusing-explode
			case 6:
				
				break;
			// defused
			case 5:
				AudioSystem("Bomb_Defuse");
				EventManager.Dispatch(BattleEvent.Notice_Public, new MessageNotice(1012, new string[0]));
				if (explosive != null) explosive.SetActive(false);
				break;
			// picked
			case 7:
				AudioSystem("Bomb_Pick");
				if (explosive != null) explosive.SetActive(false);
				if (DataPool.HeroSide == 2)
				{
					EventManager.Dispatch(BattleEvent.Notice_Public, new MessageNotice(1015, new string[]{DataPool.GetPlayerName(roleid)}));
				}
				if (DataPool.IsHero(roleid) && BombPanel.Instance != null)
				{
					BombPanel.Instance.ShowPortable(true);
				}
				break;
			// dropped
			case 8:
				AudioSystem("Bomb_Drop");
				break;
		}
	}

	/// <summary>
	/// Places a bomb reported at a position and marks it as not planted (state -1). A ray from 0.5
	/// above the point, 1 unit long, looks for ground. If found, the bomb sits 0.05 above it: y 10
	/// with ground at 9.7 gives y 9.75. Ground more than 0.5 below keeps the server y.
	/// </summary>
	public static void BombPos(Vector3 bombPos)
	{
		explosiveState = -1;
		explosivePos = bombPos;
		// 解决定位的C4灰到地面下。只解决了不平整地面的问题。
		RaycastHit hit;
		if (Physics.Raycast(bombPos + Vector3.up * 0.5f, Vector3.down, out hit, 1f))
		{
			explosivePos = hit.point + Vector3.up * 0.05f;
		}

		if (explosive == null)
		{
			Level.Instance.AddExplosive();
		}
		else
		{
			SetExplosive(true);
		}
	}

	/// <summary>
	/// Uses the live bomb object's position when it exists, falling back to explosivePos, and hides
	/// it. It then plays the rule's blast and applies the damages with Vector3.up as the hit
	/// direction. The hit value is not shown.
	/// </summary>
	public static void BombExplode(int roleid, int grenadeid, List<TargetDamage> targets)
	{
		Vector3 pos = explosivePos;
		if (explosive != null)
		{
			pos = explosive.transform.position;
			explosive.SetActive(false);
		}

		Level.Instance.AddExplosion(DataPool.CurrentGameRule.blastId, pos);
		int hitValue;
		DamageTargets(targets, roleid, Vector3.up, out hitValue);
	}

	//限定只有一个炸弹。
	private static void SetExplosive(bool visible)
	{
		// Moves the existing bomb to explosivePos and hands explosiveState to the picker and to
		// AExplosive.Prepare, which gets true only when planted. It then sets visibility. Without
		// an object it does nothing.
		if (explosive != null)
		{
			var c4 = explosive.transform;
			c4.position = explosivePos;
			explosive.GetComponent<AItemPicker>().para = explosiveState;
			explosive.GetComponent<AExplosive>().Prepare(explosiveState != -1);
			explosive.SetActive(visible);

			// The C4 mark is shown only on an unplanted bomb while the hero is on side 2;
			// otherwise it is removed.
			if (explosiveState == -1 && DataPool.HeroSide == 2)
			{
				Util.AttachMark(c4, "C4Mark", 1.5f);
			}
			else
			{
				Util.RemoveMark(c4, "C4Mark");
			}
		}
	}

	/// <summary>
	/// Destroying and nulling lets the next BombOper or BombPos request a fresh bomb from Level.
	/// </summary>
	private static void DisposeExplosive()
	{
		if (explosive != null)
		{
			GameObject.Destroy(explosive);
			explosive = null;
		}
	}

	/// <summary>
	/// Only plays the refill on the Warrior. The one-argument FillBullet further down is the one
	/// that refills the ammo record.
	/// </summary>
	public static void FillBullet(int roleid, int weaponpos)
	{
		Warrior warrior = GetPlayer(roleid);
		if (warrior != null)
		{
			warrior.OnFillBullet();
		}
	}

	/// <summary>
	/// Ends the refill animation with the reported count; the record is not touched.
	/// </summary>
	public static void FillBulletStop(int roleid, int weaponpos, int times)
	{
		Warrior warrior = GetPlayer(roleid);
		if (warrior != null)
		{
			warrior.OnFillBulletStop(times);
		}
	}

	/// <summary>
	/// Codes 2 and 3 set and clear crouching in DataPool for every role. The animation, for any
	/// code, is played only for roles for which IsUnrelated is true.
	/// </summary>
	public static void Action(int roleid, int action)
	{
		if (action == 2)
		{
			DataPool.SetCrouchState(roleid, true);
		}
		else if (action == 3)
		{
			DataPool.SetCrouchState(roleid, false);
		}
		if (DataPool.IsUnrelated(roleid))
		{
			StartAction(roleid, action);
		}
	}

	private static void StartAction(int roleid, int action)
	{
		Warrior warrior = GetPlayer(roleid);
		if (warrior != null)
		{
			warrior.OnAction(action);
		}
	}

	/// <summary>
	/// Only roles for which IsUnrelated is true replay the jump on their Warrior.
	/// </summary>
	public static void Jump(int roleid, Vector3 pos, Vector3 speed)
	{
		if (DataPool.IsUnrelated(roleid))
		{
			Warrior warrior = GetPlayer(roleid);
			if (warrior != null)
			{
				warrior.OnJump(pos, speed);
			}
		}
	}

	/// <summary>
	/// Applies one damage record. A target with a Warrior is hurt at its body position. A target
	/// without one but with a stored death position gets the static OnHurt with Vector3.forward. A
	/// hero target also raises the injury tip with the record's hit part.
	/// </summary>
	public static void HandleDamage(TargetDamage damage)
	{
		int targetid = damage.targetid;

		DataPool.Damage(targetid, damage.hpdamage, damage.acdamage, damage.sapihpdamage);

		Warrior warrior = GetPlayer(targetid);
		if (warrior != null)
		{
			warrior.OnHurt(targetid, damage, warrior.BodyPosition, 0f);
		}
		else
		{
			Vector3 diePosition;
			if (diePositions.TryGetValue(targetid, out diePosition))
			{
				Warrior.OnHurt(targetid, damage, Vector3.forward, diePosition);
			}
		}
		if (DataPool.IsHero(targetid))
		{
			HeroInjured(warrior, damage.hitpart);
		}
	}

	/// <summary>
	/// data is read before BulletChanged so a missing record can be told apart: when BulletChanged
	/// had to create it, name, rank and icon are copied from the room entry. A null result from
	/// BulletChanged stops everything. The Warrior's weapon, and for the hero the shop and ammo
	/// state, then take the new ammo id.
	/// </summary>
	public static void BulletChange(int roleid, int bullettype)
	{
		PlayerData data = DataPool.GetPlayerData(roleid);
		// 数据池里没有数据，比如在FVractory前就准备好的模型
		PlayerData userData = DataPool.BulletChanged(roleid, bullettype);
		if (userData == null) return;

		if (data == null)
		{
			BattleSidePlayer room = CurrentRoom.instance.getUserInfo(roleid);
			if (room != null)
			{
				userData.Figure(room.playerInfo.prop.name, room.playerInfo.prop.rank, room.playerInfo.prop.iconid);
			}
		}

		Warrior warrior = GetPlayer(roleid);
		if (warrior != null && warrior.weapon != null)
		{
			warrior.weapon.ammoid = userData.AmmoID;
		}

		if (DataPool.IsHero(roleid))
		{
			ExpenseData.CatchShopAmmo(userData);
			DataPool.AmmoState(userData);
		}
	}

	public static void VIPStatus(int vip)
	{
		DataPool.VIPStatusChanged(DataPool.HeroID, vip);
	}

	/// <summary>
	/// Dispatches a server text notice. Text 62 during a round also plays kill audio 1.
	/// </summary>
	public static void Message(ScMessage msg)
	{
		EventManager.Dispatch(BattleEvent.Notice_Public, new MessageNotice(msg.textid, msg.args.ToArray()));
		
		if (Status.Rounding && msg.textid == 62)
		{
			KillAudio(1);
		}
	}
	#endregion

	#region Mechanism

	/// <summary>
	/// Applies one shot. A remote shooter's third-person behaviour replays it. DamageTargets then
	/// applies the damages with the shot's position as hurt origin, and the hero's hit tip is
	/// shown.
	/// </summary>
	public static void Shoot(int shooterid, ShootDamage shoot)
	{
		Warrior shooter;
		if (players.TryGetValue(shooterid, out shooter) && DataPool.IsUnrelated(shooterid))
		{
			((TPSBehaviour)shooter.behaviour).ShootAt(shoot);
		}

		int hitValue;
		Vector3 dir = shoot.position.toVector3();
		List<int> targets = DamageTargets(shoot.targets, shooterid, dir, out hitValue);
		HitTip(hitValue);

		// test ping hack
		if (Status.online && targets.Count > 0)
		{
			// Online, when the first target is dead after the damage above, the shot is checked by
			// TestHit. Robots then react to the shooter.
			PlayerData target = DataPool.GetPlayerData(targets[0]);
			if (!target.Alive)
			{
				TestHit(shooterid, shoot);
			}
		}

		ImpactRobot(shooterid, targets);
	}
	
	/// <summary>
	/// Applies a kill, ignoring unknown dead roles. hp is zeroed first, a kill that is not a
	/// suicide clears DataPool.isNoOneKilled, and Player_Dead is dispatched before the Warrior
	/// reacts. Die on the record is called last, after the notices have read the dead role's name
	/// and combo count.
	/// </summary>
	public static void Kill(int deadid, int killerid, int weaponid, int killtype, int combokill)
	{
		// die
		PlayerData deader = DataPool.GetPlayerData(deadid);
		if (deader == null) return;
		deader.hp = 0f;
        if (deadid != killerid)
        {
			DataPool.isNoOneKilled = false;
        }

		if (PVE_Building.IsBuild(deadid))
		{
			// end the pve_building effect
			PVE_Building.Burst();
		}

        EventManager.Dispatch(BattleEvent.Player_Dead, deader);

		if (DataPool.IsHero(killerid))
		{
			// audio
			AudioClip clip = AudioTools.FromSource("Sound/Effect/Kill");
            AudioManager.PlayAudio(clip, Vector3.zero, .5f, false, false);

			if (GamePadInput.Instance != null)
			{
				GamePadInput.Instance.Reboot();
			}
		}
		
		Warrior warrior = GetPlayer(deadid);
		if (warrior != null)
		{
			bool hero = DataPool.IsHero(deadid);
			// The hit-before-death flag is set only for non-hero deaths by a melee weapon.
			bool melee = !hero && Judger.IsMeleeByID(weaponid);
			warrior.HitBeforeDie = melee;
		
			warrior.OnKilled(killerid, killtype);
			// Stored after OnKilled, so later damage and monster hits on this role have an origin.
			diePositions[deadid] = warrior.trans.position;

			// On the hero's death every combat panel is hidden, item mode and energy are reset and
			// the blind effect cleared. The Level's SendTickTask coroutine is stopped and cached
			// effects are cleared.
			if (hero) 
			{
				BombPanel.Instance.Hide();
				TriggerPanel.Instance.Hide();
				RockerPanel.Instance.Hide();
				TargetPanel.Instance.Hide();
				Settings.Instance.ResetPanel();
				Operations.Instance.HideAll();
				ItemModeLogic.Reset();
				DataPool.EnergyChanged(0, false);
				BattlePanel.Instance.Blind(-1, 0);
				
				// firstvw
				Level.Instance.StopCoroutine("SendTickTask");
				
				// reset cache effects
				ACacheEffects.Clear();
			}
		}
        // Notice
		if (!DataPool.IsPvEMode)
        {
			EventManager.Dispatch(BattleEvent.Notice_Kill, new KillNotice(killerid, deadid, killtype, weaponid));
		}
		else
		{
			HumanKillAudio(deader);
		}
		// 公共消息反馈
		if (!DataPool.IsPvEMode && combokill > 0  && !DataPool.IsBiochemMode)
		{
            // Combo notices run only outside PvE and biochem and only when combokill > 0. The
            // killer's own combo counter is incremented here.
            PlayerData killer = DataPool.GetPlayerData(killerid);
            if (killer != null)
            {
                ++killer.combokill;

                // A dead role with a combo count of 5 or more adds public notice 70, naming killer
                // and dead.
                if (deader.combokill >= 5)
                {
                    EventManager.Dispatch(BattleEvent.Notice_Public, new MessageNotice(70, new string[] { killer.name, deader.name }));
                }

                if (combokill > 1)
                {
                    // Notices 63 to 69 cover combokill 2 to 8: combokill 3 gives 62 + 3 - 1 = 64.
                    // Above 8, notice 316 carries the count as text instead.
                    if (combokill <= 8)
                    {
                        EventManager.Dispatch(BattleEvent.Notice_Public, new MessageNotice(62 + combokill - 1, new string[] { killer.name }));
                    }
                    else
                    {
                        EventManager.Dispatch(BattleEvent.Notice_Public, new MessageNotice(316, new string[] { killer.name, Util.Convert(combokill) }));
                    }

					// sound
					int soundid = Mathf.Clamp(combokill, 2, 8);
					// combokill is clamped to 2..8 for the sound, so a combo of 12 plays sound 8.
					KillAudio(soundid);
                }
            }
        }

		// update data
		deader.Die();

		// death count
		UpdateSideIndicators(deader);
	}

	/// <summary>
	/// Plays a relive-exhausted sound in PvE for side-1 deaths only, when relive times are below 1.
	/// Observers and roles without a relive state are skipped, and the sound id differs for the
	/// hero.
	/// </summary>
	private static void HumanKillAudio(PlayerData deader)
	{
		// 玩家死
		if (deader.side != 1 || DataPool.IsObserver) return;

		// 无尽可复活
		ReliveState state = DataPool.GetReliveState(deader.roleid);
		if (state == null) return;

		// 回合末死
		if (state.times < 1)
		{
			AudioTools.PlayAudio(DataPool.IsHero(deader.roleid) ? 1206 : 1205, true);
		}
	}

	/// <summary>
	/// Runs the Warrior's death, then removes the role from DataPool and the registries. Indicators
	/// are refreshed with the removed record; a null record still triggers the side-2 recount.
	/// </summary>
	public static void Die(int roleid)
	{
		Warrior warrior = GetPlayer(roleid);
		if (warrior != null)
		{
			warrior.Die();
		}

		PlayerData data = DataPool.RemovePlayer(roleid);
		Remove(roleid);

        UpdateSideIndicators(data);
    }

	/// <summary>
	/// Only positive values are shown, capped at 100. A value of 250 shows 100, and the -1 used for
	/// non-hero shooters shows nothing.
	/// </summary>
	internal static void HitTip(int hitvalue)
	{
		if (hitvalue > 0)
		{
			EventManager.Dispatch(BattleEvent.Game_Tip_Hit, Mathf.Clamp(hitvalue, 0, 100));
		}
	}

	/// <summary>
	/// Works like Shoot for a burst. Each shoot's damages are applied in order and positive hit
	/// values are summed into one tip. The alive check reads the first target gathered over the
	/// burst so far. Robots react only when there was at least one shoot.
	/// </summary>
	public static void MultiShoot(int shooterid, List<ShootDamage> shoots)
	{
		Warrior shooter;
		if (players.TryGetValue(shooterid, out shooter) && DataPool.IsUnrelated(shooterid))
		{
			((TPSBehaviour)shooter.behaviour).MultiShootAt(shoots);
		}

		List<int> targets = new List<int>();
		int hitvalue = 0;
		foreach (ShootDamage shoot in shoots)
		{
			int hitValue;
			List<int> damageTargets = DamageTargets(shoot.targets, shooterid, shoot.position.toVector3(), out hitValue);
			targets.AddRange(damageTargets);
			if (hitValue > 0)
            {
                hitvalue += hitValue;
            }

			// test ping hack
			if (Status.online && damageTargets.Count > 0)
			{
				PlayerData target = DataPool.GetPlayerData(targets[0]);
				if (!target.Alive)
				{
					TestHit(shooterid, shoot);
				}
			}
		}

		HitTip(hitvalue);
		if (shoots.Count > 0)
        {
            ImpactRobot(shooterid, targets);
        }
	}

	/// <summary>
	/// Locally thrown grenades (IsRelated) are logged by id and serial, so GrenadeExplode can later
	/// find the local projectile. Other roles replay the throw on their third-person behaviour when
	/// they are registered.
	/// </summary>
	public static void GrenadeThrow(ScGrenadeThrow grenade)
	{
		if (DataPool.IsRelated(grenade.roleid))
		{
			ProjectileLogger.Sign(grenade.grenadeid, grenade.serial);
		}
		else
		{
			Warrior thrower;
			if (players.TryGetValue(grenade.roleid, out thrower))
				((TPSBehaviour)thrower.behaviour).ThrowGrenadeAt(grenade);
		}
	}

	/// <summary>
	/// Online, the logged projectile for this id and serial explodes at the server position.
	/// Damages use Vector3.up as direction. A grenade with a positive blindTime also blinds through
	/// ProcessBlink.
	/// </summary>
	public static void GrenadeExplode(int roleid, int grenadeid, int serial, Vector3 pos, List<TargetDamage> targets)
	{
		if (Status.online)
		{
			AProjectile project = ProjectileLogger.Get(grenadeid, serial);
			if (project != null)
			{
				project.Explode(roleid, pos);
			}
		}

		int hitvalue;
		DamageTargets(targets, roleid, Vector3.up, out hitvalue);
		HitTip(hitvalue);

		Grenade grenade = GameData.instance.GetGrenade(grenadeid);
		if (grenade != null && grenade.blindTime > 0)
		{
			ProcessBlink(grenade.blindTime, grenade.impactRange, pos);
		}
	}

	/// <summary>
	/// Blinds live Warriors in line of sight. A raycast runs from the blast to each Warrior's view
	/// position with the level mask, and any hit counts as cover, so that Warrior is skipped.
	/// </summary>
	internal static void ProcessBlink(float blindTime, float imapactRange, Vector3 pos)
	{
		foreach (Warrior warrior in players.Values)
		{
			Warrior w = warrior;
			if (w != null && w.alive)
			{
				Vector3 view = w.ViewPosition - pos;
				float delta = view.magnitude;
				RaycastHit hit;
				if (Physics.Raycast(pos, view, out hit, delta, -6360325))
				{
					continue;
				}

				// Within imapactRange the hero gets a scaled blindness and a robot faints for the
				// full blindTime. Other roles are not affected.
				if (delta < imapactRange)
				{
					if (DataPool.IsHero(w.roleid))
					{
						// 致盲时间
						float time = 1f - 0.25f * delta / imapactRange;
						// The factor falls from 1 at the centre to 0.75 at the edge, and anything
						// under 2 units gets the full 1. Beyond 75 degrees from the camera view it
						// is scaled by 1 - 0.5 * angle / 180. With range 10 and distance 4 the
						// factor is 0.9, and at 120 degrees it becomes 0.9 * (1 - 0.333) = 0.6.
						// With no main camera the hero gets no effect.
						if (delta < 2f) time = 1f;
						
						//60度视角内致盲时间
						Camera cam = Camera.main;
						//到对方视角中心的角度
						if (cam != null)
						{
							Transform camera = cam.transform;
							float angle2 = Vector3.Angle(pos - camera.position, camera.forward);
							if (angle2 > 75f)
							{
								time *= 1f - 0.5f * (angle2 / 180.0f);
							}
							Level.Instance.AddBlindEffect(blindTime * time, time);
						}
					}
					else if (IsRobot(w.roleid))
					{
						w.GetComponent<Robot>().Faint(blindTime);
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts the preparation countdown and clears dropped items. If RoundEnd ran since the last
	/// call, every non-hero Warrior is destroyed and a collection is forced once.
	/// </summary>
	public static void RoundPrepare(int remaintime)
	{
		if (BattlePanel.Instance != null)
		{
			BattlePanel.Instance.Countdown(remaintime);
		}

		ItemLogger.Destroy();

		// to fix memery 2048M
		if (isBattleEndReceived)
        {
			// Monster registries are emptied together with the Warriors, and the hero's Warrior is
			// kept.
			ClearTPSPlayers();

            isBattleEndReceived = false;

			System.GC.Collect();
        }

		Level.Instance.PlaySHMusic();
	}

	/// <summary>
	/// Starts a round: clears the first-kill flag, sets round state, hides the view block and
	/// restarts music.
	/// </summary>
	public static void RoundStart(int remaintime, bool rounding = true)
	{
		DataPool.isNoOneKilled = true;

		Status.SetRoundState(rounding);
		ViewBlock.Show(false);

		Level.Instance.PlaySHMusic();

		// round keeps the uncapped count while Status.RoundCount is capped at the rule's total.
		// With 5 rounds and a count already at 5, round is 6 and Status.RoundCount stays 5. The
		// game-start banner uses round, so it shows only for the first.
		int round = (Status.RoundCount += 1);
		if (Status.RoundCount > DataPool.CurrentGameRule.round)
		{
			Status.RoundCount = DataPool.CurrentGameRule.round;
		}

		bool pve = DataPool.IsPvEMode;

		//local round-end assist
		if (DataPool.IsEndless || !pve)
		{
			// Endless PvE and every non-PvE mode run the round timer from here. Other PvE rounds
			// take it from PVERoundStart.
			Status.RoundRemainTime = remaintime;
            EventManager.Dispatch(BattleEvent.CountDown_Round, new CountDown(remaintime, CountDownMode.Run));
		}
		
		if (DataPool.IsHideSeek)
		{
			if (SeekerWaiting.Instance != null)
			{
				SeekerWaiting.Instance.RoundStart();
			}
		}
		else if (round <= 1)
		{
			if (BattlePanel.Instance != null)
			{
				BattlePanel.Instance.GameStart();
			}
		}

		// DataPool.FillAll runs only from the second non-PvE round on.
		if (!pve && Status.RoundCount > 1)
		{
			DataPool.FillAll();
		}

		EventManager.Dispatch(BattleEvent.Player_Born, null);

		LieDown.Clear();

		if (DataPool.IsBiochemMode)
		{
			//准备化学战开始音效
			AudioTools.PlayAudio(1110);
			// In biochem, the time beyond the rule's round time is announced: remaintime 200 with
			// a round time of 180 passes 20. There is no notice when the difference is 0 or less.
			int diff = remaintime - DataPool.CurrentGameRule.roundTime;
            if (diff > 0)
            {
                BattleEvent.BioNotice(584, diff);
           }

		} 
		else if (DataPool.IsHideSeek)
		{
			AudioTools.PlayAudio(136);
		}
		else
		{
			AudioSystem("Round_Start");
		}
	}

	/// <summary>
	/// Ends a round. Hide-and-seek and biochem always show their own result. Other modes show one
	/// only when finish is set or the mode has no relive. Panels, items, projectiles and round
	/// status are then reset. isBattleEndReceived lets the next RoundPrepare clear remote Warriors.
	/// </summary>
	public static void RoundEnd(int winside, bool finish = false)
	{
		Status.SetRoundState(false);
		if (DataPool.IsHideSeek)
		{
			Level.Instance.StopSHMusic();
			FightResultByHideSeek(winside);
		}
		else if (DataPool.IsBiochemMode)
        {
			FightResultByBioSide(winside);
        }
		else if (finish || !DataPool.HasRelive)
		{
			FightResult(winside, finish);
		}

		if (BombPanel.Instance != null)
		{
            BombPanel.Instance.Hide();
        }

		if (Operations.Instance != null)
		{
			Operations.Instance.HideAll();
		}
		if (Settings.Instance != null)
		{
			Settings.Instance.ResetPanel();
		}

		ItemModeLogic.Reset();

		ItemLogger.Destroy();
		ProjectileLogger.Clear();

		Status.ResetRoundEnd();
		isBattleEndReceived = true;

		DataPool.ClearZombieTag();

		// reset cache effects
		ACacheEffects.Clear();
		ASpecialRegion.Clear();

		if (GamePadInput.Instance != null)
		{
			GamePadInput.Instance.Reboot();
		}

		BattleEvent.BioNotice(-1, -1);
	}

    /// <summary>
    /// Relive modes outside biochem score by kills, and RoundWin covers the opposite case with
    /// round wins. For a given mode only one of the two writes the side scores.
    /// </summary>
    public static void RoundKill(int policekill, int terristkill)
    {
		if (DataPool.HasRelive && !DataPool.IsBiochemMode)
        {
			Status.PoliceWins = policekill;
			Status.TerristWins = terristkill;
            EventManager.Dispatch(BattleEvent.Data_Score_Both, new ScoreBoth(policekill, terristkill));
        }
    }

	public static void RoundWin(int policewinround, int terristwinround)
	{
		if (!DataPool.HasRelive || DataPool.IsBiochemMode)
		{
			Status.PoliceWins = policewinround;
			Status.TerristWins = terristwinround;
			EventManager.Dispatch(BattleEvent.Data_Score_Both, new ScoreBoth(policewinround, terristwinround));
		}
	}

	/// <summary>
	/// This public path always treats the result as the end of the game, and does nothing outside a
	/// battle scene.
	/// </summary>
	public static void FightResult(int winside)
	{
		if (IsNoBattle) return;
		FightResult(winside, true);
	}

	/// <summary>
	/// Winsides 1 and 2 play side audio and show win or lose from the hero's side, or from the
	/// viewed player's side for an observer. Winside 4 shows a draw. Any other value only plays the
	/// draw audio and shows no panel.
	/// </summary>
	private static void FightResult(int winside, bool finished)
	{
		// audio
		if (winside == 1)
		{
			AudioSystem("Win_Alliance");
		}
		else if (winside == 2)
		{
			AudioSystem("Win_Rebels");
		}
		else
		{
			AudioSystem("Round_Draw");
		}

		// panel
		if (BattlePanel.Instance != null)
		{
			if (winside == 4)
			{
				if (finished)
				{
					BattlePanel.Instance.GameDraw();
				}
				else
				{
					BattlePanel.Instance.RoundDraw();
				}
			}
			else if (winside == 1 || winside == 2)
			{
				bool win = winside == DataPool.HeroSide;
				if (DataPool.IsObserver)
				{
					PlayerData data = DataPool.GetPlayerData(DataPool.viewid);
					win = data != null && data.side == winside;
				}
				
				if (finished)
				{
					if (win)
						BattlePanel.Instance.GameWin();
					else
						BattlePanel.Instance.GameLose();
				}
				else
				{
					if (win)
						BattlePanel.Instance.RoundWin();
					else
						BattlePanel.Instance.RoundLose();
				}
			}
		}
	}

	/**
	 * 平局时，达到目标杀或分数时，winrole为负数
	 */
	private static void FightResultByRole(int winrole)
	{
		// The result is passed unjudged, so anything that is not a win shows GameEnd rather than
		// GameLose.
		bool win = UserManager.isOwner(winrole);
		FightResultByWin(win);
	}

	/// <summary>
	/// In PvE, unjudged results show PVE_End and judged ones show win or lose. Otherwise a win
	/// shows GameWin, a judged loss GameLose, and anything else GameEnd. Nothing happens outside a
	/// battle scene.
	/// </summary>
	private static void FightResultByWin(bool win, bool judge = false, bool pve = false)
	{
		if (IsNoBattle) return;

		AudioClip clip = AudioTools.FromSource(win ? "Sound/Effect/Game_Start" : "Sound/Effect/Game_Over");
        AudioManager.PlayAudio(clip, Vector3.zero, .5f, false , false);

		if (BattlePanel.Instance != null)
		{
			if (pve) {
				if (!judge) {
					BattlePanel.Instance.PVE_End();
				} else if (win) {
					BattlePanel.Instance.PVE_Win();
				} else {
					BattlePanel.Instance.PVE_Lose();
				}
			} else {
				if (win)
					BattlePanel.Instance.GameWin();
				else if (judge)
					BattlePanel.Instance.GameLose();
				else
					BattlePanel.Instance.GameEnd();
			}
		}
	}

	/// <summary>
	/// Plain end screen, used for observers and biochem battles.
	/// </summary>
	private static void FightResult()
	{
		if (IsNoBattle) return;

		AudioClip clip = AudioTools.FromSource("Sound/Effect/Game_Over");
        AudioManager.PlayAudio(clip, Vector3.zero, .5f, false, false);

		if (BattlePanel.Instance != null)
		{
			BattlePanel.Instance.GameEnd();
		}
	}

	/// <summary>
	/// Only sides 1 and 2 show a result; other values do nothing.
	/// </summary>
	private static void FightResultByBioSide(int side)
	{
		if (IsNoBattle) return;

		switch (side)
		{
			case 1:
				AudioTools.PlayAudio(10029);
				if (BattlePanel.Instance != null)
				{
					BattlePanel.Instance.HumanWin();
				}
				break;
			case 2:
				AudioTools.PlayAudio(10032);
				if (BattlePanel.Instance != null)
				{
					BattlePanel.Instance.ZombieWin();
				}
				break;
		}
	}

	private static void FightResultByHideSeek(int side)
	{
		if (IsNoBattle) return;
		
		switch (side)
		{
		case 1:
			if (BattlePanel.Instance != null)
			{
				BattlePanel.Instance.WinSeeker();
			}
			break;
		case 2:
			if (BattlePanel.Instance != null)
			{
				BattlePanel.Instance.WinHider();
			}
			break;
		}
	}

	/// <summary>
	/// True while MainUI or LoadingLevel is the loaded scene. Result screens check it because
	/// results can arrive after the client has left the battle.
	/// </summary>
	private static bool IsNoBattle
	{
		get
		{
			string cuirrentLevel = Application.loadedLevelName;
			//reason:由于网络延时问题，在到达游戏大厅后，会调用FightResult
			return cuirrentLevel.Equals("MainUI") || cuirrentLevel.Equals("LoadingLevel");
		}
	}

	/// <summary>
	/// Battle_Close handler. The payload is cast to the result type of the current mode, and a
	/// payload of another type skips the result. PvE results are judged unless the mode is endless.
	/// Hide-and-seek shows a plain end, and other modes choose by observer, biochem or solo mode.
	/// The reward is delayed 3 seconds whenever Level is still live.
	/// </summary>
	private static void OnBattleClose(GameEvent e)
	{
		if (DataPool.IsPvEMode)
		{
			ScPVEFightResult result = e.data as ScPVEFightResult;
			if (result != null)
			{
				FightResultByWin(result.win > 0, !DataPool.IsEndless, true);
			}
		}
		else if (DataPool.IsHideSeek)
		{
			ScHideFightResult result = e.data as ScHideFightResult;
			if (result != null && !IsNoBattle)
			{
				AudioClip clip = AudioTools.FromSource("Sound/Effect/Game_Over");
                AudioManager.PlayAudio(clip, Vector3.zero, .5f, false, false);

				if (BattlePanel.Instance != null)
				{
					BattlePanel.Instance.GameEnd();
				}
			}
		}
		else
		{
			ScFightResult result = e.data as ScFightResult;
			if (result != null)
			{
				int mode = DataPool.GameMode;
				if (DataPool.IsObserver || Judger.IsBiochemistry(mode))
				{
					FightResult();
				}
				else if (Judger.IsAlone(mode))
				{
					FightResultByRole(result.winrole);
				}
				else
				{
					FightResult(result.winside);
				}

				// fix memory
				if (!result.resulttable.ContainsKey(DataPool.HeroID))
				{
					// A result table without the hero clears the current room.
					CurrentRoom.instance.Clear();
				}
			}
		}

		// 战斗散场倒计时返回场景，为了避免几秒内下一局邀请奖励打开房间页面
		if (Level.Instance != null && !Level.Instance.disposed)
		{
			Level.Instance.DelayReward(3);
		}
	}

	public static void MyEnergy(int energy)
	{
		DataPool.EnergyChanged(energy, true);
	}

    /// <summary>
    /// Turns the hero's own kill into a private notice; a combokill of 0 shows nothing.
    /// Status.ScoreRolling is set first, which holds back Score's HUD update.
    /// </summary>
    public static void MyKill(int killtype, int combokill, int score, int comboscore, int deadid)
	{
		if (combokill > 0)
		{
			Status.ScoreRolling = true;

			PrivateKillNotice notice =
				PrivateKillNotice.FromMyKill(killtype, combokill, score, comboscore);

			// In PvE a headshot becomes the PvE headshot type, and a boss kill overrides it. The
			// method stops after dispatching.
			if (DataPool.IsPvEMode)
            {
				if (notice.killtype == PrivateKillNotice.Type.HeadShot)
				{
					notice.killtype = PrivateKillNotice.Type.PVE_HeadShot;
				}

				if (deadid == DataPool.MonsterBossId)
				{
					notice.killtype = PrivateKillNotice.Type.PVE_KillBoss;
				}
                
                EventManager.Dispatch(BattleEvent.Notice_Private, notice);
				return;
            }

			// The remaining choices come in order. A zombie hero gets infection, or hunter kill
			// when the dead role is a hunter. Next, combokill 1 while isNoOneKilled and IsNoKiller
			// both hold gives first blood. Last, in biochem, headshots are kept, hunters and melee
			// kills get their own type, and anything else shows no notice.
			if (DataPool.IsHeroZombie)
			{
				notice.killtype = PrivateKillNotice.Type.Infection;
				
				PlayerData deadData = DataPool.GetPlayerData(deadid);
				//击杀猎人
				if (deadData.IsHunter)
				{
					notice.killtype = PrivateKillNotice.Type.KillHunter;
				}
			}
			else if (combokill == 1 && DataPool.isNoOneKilled && DataPool.IsNoKiller)							
			{
				notice.killtype = PrivateKillNotice.Type.FirstBlood;
			}
			else if (DataPool.IsBiochemMode)
			{
				PlayerData userData = DataPool.HeroData;
				//不管是狙杀，还是爆头狙杀，都保留
				if (userData != null)
				{
					if (notice.killtype != PrivateKillNotice.Type.HeadShot)
					{
						if (userData.IsHunter)
						{
							notice.killtype = PrivateKillNotice.Type.Hunter;
						}
						else if (Judger.IsMelee(userData.weaponpos))
						{
							notice.killtype = PrivateKillNotice.Type.Melee;
						}
						else
						{
							return;
						}
					}
				}
				else
				{
					return;
				}
			}

			EventManager.Dispatch(BattleEvent.Notice_Private, notice);
		}

	}

	public static void MyDiamond(int diamond)
	{
		DataPool.DiamondChanged(diamond);
	}

	public static void MyMoney(int money)
    {
        DataPool.MoneyChanged(money);
    }

	/// <summary>
	/// Spawns the honour drop at the given position with the drop's owner, side and timeout.
	/// </summary>
	public static void DiamondDrop(int dropid, int diamond, Vector3 pos, int killerid, int killerside, int timeout)
	{
		Level.Instance.AddDropItem("DropHonor", pos, DropInfo.FromItem(dropid, diamond, killerid, killerside, timeout));
	}

	public static void MoneyDrop(int dropid, int money, Vector3 pos, int killerid, int killerside, int timeout)
	{
	}

	/// <summary>
	/// Picking up hides the prompt first; an unknown drop id then does nothing more. The pickup
	/// sound plays only for the hero, and a missing role record skips the effect.
	/// </summary>
	public static void PickupItem(int roleid, int dropid)
	{
		if (Operations.Instance != null)
		{
			Operations.Instance.HidePick();
		}

		AItemPicker item = ItemLogger.Remove(dropid);
		if (item != null)
		{
			bool hero = DataPool.IsHero(roleid);
			if (hero)
			{
				AudioClip clip = AudioTools.FromSource("Sound/Effect/Pick_Item");
                AudioManager.PlayAudio(clip, Vector3.zero, .5f, false, false);
			}

			PlayerData data = DataPool.GetPlayerData(roleid);
			if (data == null) return;

			// Ammo boxes refill all ammo, biochem boxes restore health and armour, and props run
			// their effect with the picker's para.
			switch (item.type)
			{
				case ItemType.AmmoBox:
					FillBullet(roleid);
					break;
				// 生化战专有
				case ItemType.BiochemBox:
					FillBioHP(roleid);
					break;
				case ItemType.Prop:
					ItemModeLogic.ProcessPropEffect(roleid, item.para, -1);
					break;
			}
		}
	}
	
	/// <summary>
	/// Applies a picked-up gun when both record and Warrior exist. When the Warrior is the user's
	/// own, the gun is also applied in UserData.
	/// </summary>
	public static void GunChange(int roleid, int weaponpos, int gunid, int inclip, int reserve, int reservefull)
	{
		PlayerData data = DataPool.GetPlayerData(roleid);
		Warrior warrior = GetPlayer(roleid);
		if (data != null && warrior != null)
		{
			if (warrior.isUser)
			{
				UserData.ApplyWeapon(gunid);
			}

			data.PickWeapon(gunid, weaponpos);

			// A grenade shows its launcher with the grenade as ammo and reserve 0. The record then
			// holds one in the clip and no reserve.
			if (Judger.IsGrenade(gunid))
			{
				warrior.PickWeapon(Judger.GetLauncher(gunid), gunid, 0, inclip);
				data.ammoInClip = 1;
				data.AmmoReserveFull = 0;
			}
			else
			{
				warrior.PickWeapon(gunid, data.AmmoID, reserve, inclip);
			}

			if (DataPool.IsHero(roleid))
			{
				EventManager.Dispatch(BattleEvent.Data_User_Equip, DataPool.HeroData);
			}
		}
	}

	#endregion

	#region Inner

	/// <summary>
	/// When the hero's Warrior still exists, it is reused for the relive: it is reset to the stored
	/// position and finished through OnRelive and BornOperations. Any other spawn removes the
	/// role's old Warrior and asks Level to spawn a new one.
	/// </summary>
	private static void Born(PlayerData data, bool online, int bornIdx = -1)
	{
		LieDown.Remove(data.roleid);

		// 阵亡复活
		bool hero = DataPool.IsHero(data.roleid);
		Warrior warrior = GetUser();
		if (warrior != null && hero)
		{
			if (Level.Instance != null && !Level.Instance.disposed)
			{
				Level.Instance.DisableSeeker();
				Level.Instance.EnableTpsCamera(false);
				Level.Instance.EnableFreeCamera(false);
			}

			if (online && Level.Instance != null)
			{
				Level.Instance.TryStartSendTick(bornIdx);
			}

			warrior.Init(data.roleid);
			warrior.destination = data.position;

			Transform trans = warrior.trans;
			trans.position = data.position;
			trans.rotation = Quaternion.identity;
			// Hide-and-seek keeps the body at identity and tilts only the child 5 degrees. Other
			// modes turn the child to the stored rotation, or to the initial one for zombies.
			if (DataPool.IsHideSeek)
			{
				trans.GetChild(0).localRotation = Quaternion.Euler(5f, 0, 0);
			}
			else
			{
				trans.rotation = Quaternion.identity;
				trans.GetChild(0).rotation = data.IsZombie ? data.initQuat : data.rotation;
			}

			// 重生逻辑
			warrior.OnRelive();
			warrior.TryPose();

			BornOperations(warrior, data);
		}
		else
		{
			// Any old players entry for the role is cleared before Level spawns it again.
			Remove(data.roleid);
			if (Level.Instance != null && !Level.Instance.disposed)
			{
				// reborn or spawning
				Level.Instance.Born(data.roleid, hero, data, online);
			}
		}
	}

	/// <summary>
	/// Callback for a spawned role object, run on every spawn. A role already in players is logged,
	/// keeps its first entry and is not registered with NavMap again. The hero disables the level's
	/// other cameras, sends to the server only when online, and gets an FPS behaviour. Other roles
	/// get a third-person behaviour. Both paths end in BornOperations.
	/// </summary>
	public static void OnRoleCreated(GameObject go, Warrior entity, bool ishero, PlayerData data, bool online = true)
	{
		Transform trans = entity.trans;
		trans.position = data.position;
		trans.rotation = data.rotation;
		go.SetActive(true);

		// re-init every time born
		entity.Init(data.roleid);
		entity.destination = data.position;
		if (players.ContainsKey(data.roleid))
		{
            Debug.LogError("duplicate role " + data.roleid + "," + ishero + " is borned");
        }
        else
        {
            players.Add(data.roleid, entity);
            if (NavMap.instance != null)
            {
                if (ishero)
                {
                    NavMap.instance.OnObjCreated(data.roleid, entity, Lod.cacheCameraTrans, true);
                }
                else
                {
                    NavMap.instance.OnObjCreated(data.roleid, entity, trans);
                }
            }
        }

		if (ishero)
		{
			// 处理本地角色
			if (Level.Instance != null)
			{
				Level.Instance.DisableSeeker();
				Level.Instance.EnableTpsCamera(false);
				Level.Instance.EnableFreeCamera(false);
			}

			// network settings
            entity.cachedSynchServer.enabled = online;

			// In range mode the body takes the initial rotation and the child is level. Otherwise
			// the child uses the saved rotation only once the guide is done outside biochem, and
			// the initial rotation in every other case.
			if (Status.mode == OfflineEvents.RangeMode)
			{
				// 靶场 返航
				trans.rotation = data.initQuat;
				trans.GetChild(0).localRotation = Quaternion.identity;
			}
			else
			{
				trans.rotation = Quaternion.identity;
				trans.GetChild(0).localRotation =
					AGreenGuider.IsDone && !DataPool.IsBiochemMode
					? data.rotation
					: data.initQuat;
			}
			
			// 刷新标志数据
			DataPool.DelegateAnnoucer();

			// 碰撞检查
			DetectAssistor assistor = entity.GetComponent<DetectAssistor>();
			// Components are added only when missing, so respawns of the same object reuse them.
			if (assistor == null) go.AddComponent<DetectAssistor>();

			FPSBehaviour fps;
			if (online)
			{
				fps = entity.GetComponent<FPSOnlineBehaviour>() ?? go.AddComponent<FPSOnlineBehaviour>();
			}
			else
			{
				fps = entity.GetComponent<FPSOfflineBehaviour>() ?? go.AddComponent<FPSOfflineBehaviour>();
			}
			fps.Init();
			        
			entity.TryPose();

		}
		else
		{
			bool robot = robots.ContainsKey(data.roleid);
			bool monster = monsters.Contains(data.roleid);
			// 本地角色也存在需要行为的情况
			// 让服务器控制的网络角色存储行为

			if (entity.behaviour == null)
			{
				// The behaviour is chosen once per object, monster first, then online or offline.
				// Later spawns keep it and only re-enable and re-init it.
				if (monster)
				{
					entity.behaviour = entity.GetComponent<TPSMonsterBehaviour>() ?? go.AddComponent<TPSMonsterBehaviour>();
				}
				else if (online)
				{
					entity.behaviour = entity.GetComponent<TPSOnlineBehaviour>() ?? go.AddComponent<TPSOnlineBehaviour>();
				}
				else
				{
					entity.behaviour = entity.GetComponent<TPSOfflineBehaviour>() ?? go.AddComponent<TPSOfflineBehaviour>();
				}
			}
			entity.behaviour.EnableComponents(true);
			entity.behaviour.Init();

            // Robot AI is attached with the level BornRobot stored for this role.
            if (robot)
			{
				
			    AttachIntelligence(go, robots[data.roleid]);
			}

            // invincible fvfirst
            if (data.invincible)
            {
				Level.Instance.AddShield(entity.trans);
            }

			// fvfirst wait for respawn
			if (DataPool.IsObserver)
			{
				// An observer is put into a relive wait with no time left, and teammate indicators
				// are shown whenever another role spawns.
				WaitRelive(0);
				TeammateIndicator.Show();
			}

            // set to god to the born teammate
            if (data.roleid == DataPool.viewid
                && DataPool.IsBioObserving && GameUIFacade.onViewPlayer != null)
            {
                GameUIFacade.onViewPlayer(DataPool.viewid);
            }
        }
		
		BornOperations(entity, data);
	}

	/// <summary>
	/// Spawn callback that builds the Warrior itself, adding the component if missing. It registers
	/// the Warrior only when the id is free and logs nothing otherwise. The first-person path tilts
	/// the child 5 degrees and adds an FPS behaviour. The other path adds position syncing and the
	/// seek behaviour. It returns the Warrior.
	/// </summary>
	public static Warrior OnItemCreated(GameObject go, bool fp, PlayerData data, bool online = true)
	{
		Transform trans = go.transform;
		trans.position = data.position;
		trans.rotation = data.rotation;
		go.SetActive(true);

		// re-init every time born
		Warrior warrior = go.GetComponent<Warrior>();
		if (warrior == null)
		{
			warrior = go.AddComponent<Warrior>();
		}
		warrior.Init(data.roleid);
		warrior.destination = data.position;
		if (!players.ContainsKey(data.roleid))
		{
			players.Add(data.roleid, warrior);
		}

		if (fp)
		{
			// 处理本地角色
			if (Level.Instance != null)
			{
				Level.Instance.DisableSeeker();
				Level.Instance.EnableTpsCamera(false);
				Level.Instance.EnableFreeCamera(false);
			}

			FPSBehaviour fps;
			warrior.cachedSynchServer.enabled = online;
			trans.rotation = Quaternion.identity;
			trans.GetChild(0).localRotation = Quaternion.Euler(5f, 0f, 0f);
			if (online)
			{
				fps = warrior.GetComponent<FPSOnlineBehaviour>() ?? go.AddComponent<FPSOnlineBehaviour>();
			}
			else
			{
				fps = warrior.GetComponent<FPSOfflineBehaviour>() ?? go.AddComponent<FPSOfflineBehaviour>();
			}
			fps.Init();
			warrior.behaviour = fps;
			warrior.TryPose();
		}
		else
		{
			warrior.cachedPosSyncClient = go.GetComponent<PosSyncClient>() ?? go.AddComponent<PosSyncClient>();
			warrior.behaviour = warrior.GetComponent<TPSSeekBehaviour>() ?? go.AddComponent<TPSSeekBehaviour>();
			warrior.behaviour.Init();
		}

		BornOperations(warrior, data);

		return warrior;
	}

	/// <summary>
	/// Adds the Robot once and sets its level only at that moment, so a Robot already on the object
	/// keeps the level it got first.
	/// </summary>
	private static void AttachIntelligence(GameObject go, int level)
	{
		Robot robot = go.GetComponent<Robot>();
		if (robot == null)
		{
			robot = go.AddComponent<Robot>();
			robot.Synch(level);
		}
	}

	/// <summary>
	/// Colliders are switched off and weapons dropped before Spawner destroys the object. The entry
	/// is removed even when its Unity object is already gone. The robot level is kept, so a respawn
	/// reuses it.
	/// </summary>
	public static void Remove(int roleid)
	{
		Warrior warrior;
		if (players.TryGetValue(roleid, out warrior))
		{
			if (warrior != null)
			{
				Collider[] collider = warrior.colliders;
				for (int i = 0; i < collider.Length; i++)
				{
					collider[i].enabled = false;
				}
				if (warrior.arsenal != null)
				{
					warrior.arsenal.Drop(true);
					warrior.arsenal.StopAllCoroutines();
				}
				Spawner.Destroy(warrior.cachedGo);
			}
			players.Remove(roleid);
			monsters.Remove(roleid);
			nativemonsters.Remove(roleid);

			if (NavMap.instance != null)
			{
				NavMap.instance.OnObjRemoved(roleid);
			}
		}
	}

	/// <summary>
	/// Destroys every Warrior except the hero's, stopping nav agents and weapons first. players is
	/// then rebuilt with only the hero under HeroID, and the monster registries are emptied. robots
	/// is kept.
	/// </summary>
	private static void ClearTPSPlayers()
	{
		Warrior user = GetUser();

		foreach (Warrior warrior in players.Values)
		{
			if (warrior != null)
			{
				if (user == null || warrior != user)
				{
					// clear warrior attach navmeshagent
					if (warrior.navMeshAgent != null && warrior.navMeshAgent.enabled)
					{
						warrior.navMeshAgent.Stop();
						warrior.navMeshAgent.enabled = false;
					}

					// Dispose warrior
					if (warrior.arsenal != null)
					{
						warrior.arsenal.Drop(true);
						warrior.arsenal.StopAllCoroutines();
					}
					warrior.DestroyPrevItems(false);
					warrior.Reset(true);
					Spawner.Destroy(warrior.cachedGo);
				}
			}
		}
		players.Clear();
		if (user != null)
		{
			players.Add(DataPool.HeroID, user);
		}

		monsters.Clear();
		nativemonsters.Clear();
	}

	/// <summary>
	/// Applies a list of damages and returns the target ids in order. hitValue starts at 0 only for
	/// a hero shooter and at -1 otherwise, so only the hero's damage is summed for the hit tip.
	/// </summary>
	internal static List<int> DamageTargets(IEnumerable<TargetDamage> targets, int roleid, Vector3 position, out int hitValue)
	{
		List<int> list = new List<int>();
		hitValue = (DataPool.IsHero(roleid) ? 0 : -1);

		bool hitByHero = false;
		// Smallest hit part among damaging hits on the hero, where 4 means none. Hits on parts 3
		// then 1 leave 1.
		int fastestHit = 4; //no hit
		Warrior shooter = GetPlayer(roleid);
		foreach (TargetDamage damage in targets)
		{
			DataPool.Damage(damage.targetid, damage.hpdamage, damage.acdamage, damage.sapihpdamage);

			Warrior warrior = GetPlayer(damage.targetid);
			if (warrior != null)
			{
				// The shooter weapon's HitGap is passed along, or 0 when there is no shooter
				// weapon.
				float muzzleHitGap = shooter != null && shooter.weapon != null ? shooter.weapon.HitGap : 0;
				warrior.OnHurt(roleid, damage, position, muzzleHitGap);
			}
			else
			{
				Vector3 diePosition;
				if (diePositions.TryGetValue(damage.targetid, out diePosition))
				{
					// For targets without a Warrior, the horizontal offset from the death spot is
					// used as the direction.
					Vector3 offset = position - diePosition;
					offset.y = 0f;
					Warrior.OnHurt(roleid, damage, offset, diePosition);
				}
			}

			if (hitValue >= 0)
			{
				hitValue += (int)damage.hpdamage;
				// Floating damage numbers appear only for the hero's hits on non-hero targets in
				// PvE, marked as headshot when hitpart is 1.
				if (!DataPool.IsHero(damage.targetid) && Judger.IsPvE(DataPool.GameMode))
				{
					AText3D.Show((int)damage.hpdamage, damage.targetpos.toVector3() + damage.hitpos.toVector3(), damage.hitpart == 1);
				}
			}

			if (DataPool.IsHero(damage.targetid) && damage.hpdamage > 0f)
			{
				hitByHero = true;
				if (fastestHit > damage.hitpart)
				{
					fastestHit = damage.hitpart;
				}
			}

			list.Add(damage.targetid);
		}

		if (hitByHero)
		{
			HeroInjured(shooter, fastestHit);
		}

		//如果是进入上帝模式，并且当前上帝模式下主角是目标，刷新主角血量状态
		if (list.IndexOf(DataPool.viewid) != -1)
		{
			// If the observed player was among the targets, its health view is refreshed.
			EventManager.Dispatch(BattleEvent.Player_Injure, DataPool.GetPlayerData(DataPool.viewid));
		}

		return list;
	}
	
	/// <param name="doer">伤害执行者</param>
	private static bool HeroInjured(Warrior doer, int hitpart)
	{
		// Returns false when there is no doer, so a caller can fall back to another position.
		if (doer != null)
		{
			HeroInjured(doer.trans.position, hitpart);

			return true;
		}

		return false;
	}

	/// <summary>
	/// Shows the injury direction relative to the camera, or angle 0 without one, flashes armour
	/// for hit effects 2 and 3, and plays the hero's injury sound. The heal countdown restarts with
	/// healWait whenever a listener and a bio property exist, even without a user Warrior.
	/// </summary>
	private static void HeroInjured(Vector3 pos, int hitpart)
	{
		Warrior user = GetUser();
		if (user != null)
        {
            Vector3 offset = pos - user.trans.position;

            Camera camera = Camera.main;
            float angle = (camera != null) ? camera.transform.forward.GetDirection(offset) : 0;
            TipInjure injury = TipInjure.From(angle, DataPool.HeroData, hitpart);
            
            EventManager.Dispatch(BattleEvent.Game_Tip_Injure, injury);

            // audio
            if (injury.hitEFX == 2 || injury.hitEFX == 3)
            {
                BattlePanel.Instance.Armor();
            }
            int audio = TipInjure.GetAudio(DataPool.HeroData, injury.hitEFX);

            AudioTools.PlayAudio(audio);
        }

        if (BattleEvent.HealCD != null)
        {
            BioProperty p = DataPool.HeroData.Property;
            if (p != null)
                BattleEvent.HealCD(p.healWait);
        }
    }
	
	/// <summary>
	/// Every live robot for which Util.IsSimilar(shooter.side, robot.side) is false is pointed at a
	/// live shooter. The flag tells the robot whether it was among the injured.
	/// </summary>
	private static void ImpactRobot(int shooterid, List<int> injures)
	{
		Warrior shooter = GetPlayer(shooterid);
		if (shooter != null && shooter.alive)
		{
			foreach (int roleid in robots.Keys)
			{
				Warrior target = GetPlayer(roleid);
				if (target != null && target.alive && !Util.IsSimilar(shooter.side, target.side))
				{
					target.GetComponent<Robot>().SetTarget(shooter, injures.IndexOf(target.roleid) != -1);
				}
			}
		}
	}

	/// <summary>
	/// Configures the picker and registers the drop in ItemLogger under its drop id, even when the
	/// object has no picker.
	/// </summary>
	public static void OnDropItemCreated(GameObject dropItem, DropInfo info)
	{
		AItemPicker picker = dropItem.GetComponent<AItemPicker>();
		if (picker != null)
		{
			picker.enabled = true;
			picker.SetParams(info);

			if (picker.type == ItemType.Honor)
			{
				ADropHonor drop = dropItem.GetComponent<ADropHonor>();
				if (drop != null)
				{
					// hero dropped then highlight
					bool providor = UserManager.isOwner(info.doid) || DataPool.viewid == info.doid
						|| !Judger.IsAlone(DataPool.GameMode) && DataPool.HeroSide == info.doside;

					// Honour is highlighted when the hero owns the drop, is observing its owner,
					// or, outside solo modes, shares its side.
					drop.Set(info.para, providor);
				}
			}
		}
		
		ItemLogger.Add(info.dropid, dropItem);
	}

	public static void OnExplosiveCreated(GameObject obj)
	{
		// Any earlier bomb is destroyed first, so only one bomb object exists.
		DisposeExplosive();

		explosive = obj;
		SetExplosive(true);
	}
	#endregion

	#region Actors
	
	//level workspace

	public static Warrior GetPlayer(int id)
	{
		// An entry whose Unity object is gone is logged and removed, and callers get null for it.
		Warrior warrior;
		if (players.TryGetValue(id, out warrior))
		{
			if (warrior == null)
			{
				//go.GetComponent<Warrior>()的时候已经被Unity3D标记为null
				Debug.LogError("player maybe disposed id=" + id);
				players.Remove(id);
			}
			else
			{
				return warrior;
			}
		}

		return null;
	}

	public static Warrior GetUser()
	{
		return ClientManager.GetPlayer(DataPool.HeroID);
	}

	/// <summary>
	/// sqrRange is squared, so a range of 5 is passed as 25. Roles for which
	/// Util.IsSimilar(player.side, side) is true are excluded.
	/// </summary>
	public static List<Warrior> RangePlayers(Vector3 center, float sqrRange, int side)
	{
		List<Warrior> list = new List<Warrior>();
		foreach (Warrior player in players.Values)
		{
			if (player != null && !Util.IsSimilar(player.side, side))
			{
				if ((center - player.trans.position).sqrMagnitude <= sqrRange)
					list.Add(player);
			}
		}
		return list;
	}

	/// <summary>
	/// Shows live Warriors of exactly this side within range and hides the rest of them; UnFilter
	/// shows them all again.
	/// </summary>
	public static void Filter(Vector3 pos, int side, float range)
	{
		foreach (Warrior w in players.Values)
		{
			if (w != null && w.side == side && w.alive)
			{
				w.SetVisible(Vector3.Distance(pos, w.trans.position) < range);
			}
		}
	}
	
	public static void UnFilter(int side)
	{
		foreach (Warrior w in players.Values)
		{
			if (w != null && w.side == side && w.alive)
			{
				w.SetVisible(true);
			}
		}
	}

	public static Warrior[] AllPlayers
	{
		get
		{
			// Returns a snapshot array, which can include entries whose Unity object is gone.
			Warrior[] array = new Warrior[players.Count];
			int i = 0;
			foreach (Warrior warrior in players.Values)
			{
				array[i++] = warrior;
			}
			return array;
		}
	}

	/// <summary>
	/// Returns the first live enemy in dictionary order, not the nearest, that is within range and
	/// inside the horizontal angle from Consts.InRange, as a synthetic hit. A missing or dead
	/// warrior gives null.
	/// </summary>
	public static TargetHit IsAlarmEnemy(Warrior warrior, Vector3 dir, float range, float ange, bool world = false)
	{
		if (warrior == null || !warrior.alive) return null;

		int side = warrior.side;
		foreach (Warrior w in players.Values)
		{
			if (w == warrior || !w.alive || Util.IsSimilar(side, w.side)) continue;

            Vector3 d = w.trans.position - warrior.trans.position;
            // Distance is measured to the target's edge, using its nav agent radius or 0.5, and is
            // kept at least 0.5.
            float dist = d.magnitude - ((w.navMeshAgent != null) ? w.navMeshAgent.radius : 0.5f);

            if (dist < 0.5f) dist = 0.5f;
            if (dist > range) continue;

            Vector3 fwd = dir;
            Vector3 diff = d;
            diff.y = 0;
            fwd.y = 0;
            float angle = Vector3.Angle(fwd, diff);

            float key = Consts.InRange(ange, world);
            if (angle < key)
            {
                TargetHit hit = new TargetHit(w.roleid, dist, 4, (Vector3.up * 0.5f).toBean(), w.trans.position.toBean());
                // For the vertical test the offset's x and z become 0.5 and dir's become 0. Under
                // 5 degrees on both angles is part 1 at the view position. Otherwise angle2 under
                // 15 is part 2 (body plus 0.25 up), under 25 is part 3 (body), and anything else
                // keeps part 4 at 0.5 above the feet.
                d.z = d.x = 0.5f;
                dir.z = dir.x = 0;
                float angle2 = Vector3.Angle(dir, d);
                if (angle < 5 && angle2 < 5)
                {
                    hit.hitpart = 1;
                    hit.hitpos = (w.ViewPosition - w.trans.position).toBean();
                }
                else if (angle2 < 15)
                {
                    hit.hitpart = 2;
                    hit.hitpos = (w.BodyPosition - w.trans.position + 0.25f * Vector3.up).toBean();
                }
                else if (angle2 < 25)
                {
                    hit.hitpart = 3;
                    hit.hitpos = (w.BodyPosition - w.trans.position).toBean();
                }
                // The hit point is moved 0.15 along the horizontal offset back toward the warrior.
                hit.hitpos = (hit.hitpos.toVector3() - 0.15f * diff.normalized).toBean();

                return hit;
            }
        }
        return null;
    }

	public static Warrior RandomTarget(int side)
	{
		// Uniform pick among live Warriors of exactly this side; null when there are none.
		List<Warrior> list = new List<Warrior>();
		foreach (Warrior warrior in players.Values)
		{
			if (warrior.alive && warrior.side == side)
			{
				list.Add(warrior);
			}
		}
		return list.Count > 0 ? list[UnityEngine.Random.Range(0, list.Count)] : null;
	}

	/// <summary>
	/// 用于高仿测试啦
	/// </summary>
	public static List<Warrior> GetTargets(int side)
	{
		List<Warrior> list = new List<Warrior>();
		foreach (Warrior warrior in players.Values)
		{
			if (warrior.alive && warrior.side == side)
			{
				list.Add(warrior);
			}
		}
		return list;
	}

	private static void PreloadToomTexts()
	{
		// Builds one string from text 2022, the room's player names, texts 58 to 70 and texts 325
		// and 326, which covers the combo, kill, join and leave notices used in this class. It
		// then precaches that string in the font.
		var sb = new StringBuilder(TextPool.Get(2022));
		CurrentRoom.instance.CachePlayerNames(ref sb);

		for (int i = 58; i <= 70; i++)
		{
			TextPool.PreCache(i, ref sb);
		}
		TextPool.PreCache(325, ref sb);
		TextPool.PreCache(326, ref sb);


        GameObject go = AssetLoader.getResource<GameObject>("MYH");
        UIFont font = go.GetComponent<UIFont>();
        font.PrecacheText(sb.ToString());
    }

	private static void PreloadRobotTexts()
	{
		// Same precache, using the offline robot names.
		var sb = new StringBuilder(TextPool.Get(2022));
		OfflineData.CacheRobotNames(ref sb);
		for (int i = 58; i <= 70; i++)
		{
			TextPool.PreCache(i, ref sb);
		}
		TextPool.PreCache(325, ref sb);
		TextPool.PreCache(326, ref sb);


        GameObject go = AssetLoader.getResource<GameObject>("MYH");
        UIFont font = go.GetComponent<UIFont>();
        font.PrecacheText(sb.ToString());
    }

	private static void OnLevelLoaded(GameEvent e)
	{
		// Runs only when the loaded scene is the battle scene stored in SyncLevel by
		// LoadLevelAsync. Fight assets and every role's assets are managed, the UI is created, and
		// Battle_Begin is dispatched after it. Online opens the room connection; offline clears
		// robots and attaches the server matching Status.mode.
		if ((string)e.data == Commons.GlobalLevel.SyncLevel)
		{
			Status.InBattle = true;
			Status.GlideEnabled = !DataPool.IsHideSeek;
			
			LLayout.Initialize();

			#region manage asset

			AssetLoader assetLoader = Level.Instance.AssetLoader;
			assetLoader.ManageResource("fightPreload");

			foreach (Role role in CsRoleMgr.instance.roles.Values)
			{
				assetLoader.ManageRole(false, role);
				assetLoader.ManageResource(CsRoleMgr.DeadSource(role));
			}

			#endregion

			GameUIFacade.CreateUI();
			if (Status.online)
			{
				WindowMgr.HideCurrent();
			}

			// 此代码需要在创建winow初始化之后，因为个别window响应该事件，最典型的是QuitMessageBox
            EventManager.Dispatch(BattleEvent.Battle_Begin, null);

            if (Status.online)
			{
                RoomServer.Instance.CreateConnection(10);

                PreloadToomTexts();

				BattleManager.Type = RankManager.isRanking() ? BattleType.Rank : BattleType.Online;
			}
			else
			{
				robots.Clear();

                IndexedString m = (IndexedString)Status.mode;
				if (m.Equals(OfflineEvents.RobotMode))
				{
                    OfflineServer robotServer = Level.InstanceGo.AddComponent<OfflineServer>();
                    robotServer.Connect(0f);
					
					PreloadRobotTexts();
					BattleManager.Type = BattleType.Robot;
				}
                else if (m.Equals(OfflineEvents.RangeMode))
                {
                    Level.InstanceGo.AddComponent<RangeServer>();
                    RangeServer.Instance.Connect();

                    BattleManager.Type = BattleType.Range;
                }
				else if (m.Equals(OfflineEvents.GreenMode))
                {
					GreenServer greenServer = Level.InstanceGo.AddComponent<GreenServer>();
					greenServer.Connect(0f);
					
					PreloadRobotTexts();
					BattleManager.Type = BattleType.Green;
                }
			}
		}
	}

    public static BornData BornHero(int posid = -1)
    {
        BornData bornData = OfflineAssist.GenerateHero();
        RandomBorn(bornData, posid);
        return bornData;
	}

	public static BornData BornRobot(RobotData robotData, int posid = -1)
	{
		// A repeated robot id replaces the stored level instead of failing on Add.
		if (robots.ContainsKey(robotData.roleid))
		{
			robots.Remove(robotData.roleid);
		}
		robots.Add(robotData.roleid, robotData.level);

		BornData bornData = OfflineAssist.BornRobot(robotData);
        RandomBorn(bornData, posid);
		return bornData;
	}

	private static void RandomBorn(BornData bornData, int posid)
	{
        // Before the guide is done, spawn points come from the guide arguments by posid.
        // Afterwards, posid -1 picks a random point for the side.
        Transform spawnPoint;
        if (AGreenGuider.IsDone)
        {
            if (posid == -1)
            {
				spawnPoint = Level.Instance.RandomSpawnPoint(bornData.side);
            }
            else
            {
				spawnPoint = Level.Instance.GetSpawnPoint(bornData.side, posid);
            }
        }
        else
        {
            spawnPoint = AGreenArgs.Instance.GetTransform(posid);
        }

        bornData.Transform(spawnPoint);
		
        Born(bornData);
	}

	public static void BornRangeHero()
	{
		BornData bornData = OfflineAssist.GenerateRangeHero();
		RandomBorn(bornData, 0);
	}
	#endregion

	#region Offline

	//offline-informer

	private static void OnRobotMode(GameEvent e)
	{
		// Each offline mode handler sets Status.mode and loads the level offline. The range
		// handler first picks a random range map, and the guide handler resets the guide and uses
		// map 1.
		Status.mode = OfflineEvents.RobotMode;
		LoadLevelAsync(false);
	}

	/**
	 * load random level such as jungle valley sns and park
	 */
	private static void OnRangeMode(GameEvent e)
	{
		OfflineData.MapID = CsGameRuleMgr.instance.RandomRangeMap();
		Status.mode = OfflineEvents.RangeMode;
        LoadLevelAsync(false);
	}

    private static void OnGreenMode(GameEvent e)
    {
		AGreenGuider.Reset(false);
		OfflineData.MapID = 1;
		Status.mode = OfflineEvents.GreenMode;
		LoadLevelAsync(false);
    }
	#endregion

	#region Inner

	public static void LoadLevelAsync(bool online = true)
    {
        // Returns when the target scene is already the battle scene, and in that case
        // Status.online is left unchanged. The guide is reset fresh except for the offline guide
        // mode.
        if (Commons.GlobalLevel.SyncLevel == DataPool.CurrentMap.scene)
        {
            return;
        }

		Status.online = online;
		Commons.GlobalLevel.SyncLevel = DataPool.CurrentMap.scene;

        bool fresh = online || (OfflineEvents.GreenMode != Status.mode);
        AGreenGuider.Reset(fresh);

		LevelLoader.Instance.LoadLevel("GameLoading");
		
		//sponsor
		ExpenseData.Collect();
    }

	#region Weapon

	public static void RestoreWeapon(int roleid)
	{
		PlayerData data = DataPool.GetPlayerData(roleid);
		if (data != null)
		{
			// The record's total ammo minus the clip is the reserve: 120 total with 30 in the clip
			// gives reserve 90.
			int weapon = data.weaponpos;
			int reserve = data.GetAmmoNum(weapon);
			int clip = data.GetAmmoInClip(weapon);
			ChangeWeapon(roleid, data.weaponid, data.AmmoID, reserve - clip, clip);
		}
	}

	private static void SetupWeapon(int roleid, int weaponid, int ammoid, int reserve, int inclip)
	{
		// grenade
		if (Judger.IsGrenade(weaponid))
		{
			// Grenades are held as their launcher with the grenade id as ammo.
			ChangeWeapon(roleid, Judger.GetLauncher(weaponid), weaponid, reserve, inclip);
		}
		else
		{
			ChangeWeapon(roleid, weaponid, ammoid, reserve, inclip);
		}
	}

	public static void ChangeWeapon(int roleid, int weaponid, int ammoid = -1, int ammoReserve = -1, int ammoInClip = -1)
	{
		// Missing roles are ignored; -1 counts are passed on to PickWeapon unchanged.
		Warrior warrior = GetPlayer(roleid);
		if (warrior != null)
		{
			warrior.PickWeapon(weaponid, ammoid, ammoReserve, ammoInClip);
		}
	}

	public static void ReplaceGun(int roleid, int gunid, int ammoBuff)
	{
		PlayerData data = DataPool.GetPlayerData(roleid);
		if (data != null)
		{
			//s1 兑换奖励
			Gun gun = GameData.instance.GetGun(gunid);
			// Reserve is buff plus full ammo minus one clip: buff 30, ammo 120 and clip 30 give
			// 120. The equipment event always carries the hero's record.
			int reserve = ammoBuff + gun.ammo - gun.clip;
			data.ReplaceWeapon(gunid, reserve);

			ChangeWeapon(roleid, gunid, data.AmmoID, reserve);

			EventManager.Dispatch(BattleEvent.Data_User_Equip, DataPool.HeroData);
		}
	}

	/// <summary>
	/// 从辅助服务器补充 ammo。为了兼容换圍弹兑换奖励（替换武器妙法）
	/// </summary>
	public static void AddAmmo(int roleid, int num)
	{
		// Adds to the record's reserve and keeps the clip, then copies the reserve to the
		// Warrior's weapon.
		PlayerData data = DataPool.GetPlayerData(roleid);
		if (data != null)
		{
			data.AmmoChange(data.ammoInClip, data.ammoReserve + num);

			Warrior warrior = GetPlayer(roleid);
			if (warrior && warrior.weapon != null)
			{
				// warrior weapon 的 ammo 是以熟对象的形式存在 影响 weapon 的相关数值
				// 这里添加代码更新下weapon的ammoReserve属性
				warrior.weapon.ammoReserve = data.ammoReserve;
			}

			EventManager.Dispatch(BattleEvent.Data_User_Ammo, data);
		}
	}
	#endregion
	
	public static void Destroy()
	{
        // Tears down the battle. It clears DataPool, Status, loggers, registries, bomb, UI and
        // spawner, closes the room connection and marks Level disposed. After that, AudioSystem,
        // KillAudio and Shield do nothing. initialized stays set.
        DataPool.isNoOneKilled = true;
        PrinoTor.stopVoiceChat();
        FightManager.CTalkRoomId = null;
        isBattleEndReceived = false;
        DataPool.Reset();

		ItemLogger.Destroy();

		Status.Reset();
		Callboard.Clear();

		// reset logger
		ProjectileLogger.Clear();
		AudioTools.Release();
		ASpecialRegion.Clear();
		
		// reset collection
		players.Clear();
		robots.Clear();
		monsters.Clear();
		nativemonsters.Clear();
		
		// reset internal & some on-scene ref
		DisposeExplosive();
		GameUIFacade.DestroyUI();
		OperationAgent.Clear();
		Spawner.Release(true);

        RoomServer.Instance.Close();

		// level asset destory
		Level level = Level.Instance;
		if (level != null)
		{
			level.disposed = true;
		}

		AGreenGuider.Done();
		ExpenseData.Reset();

		PVEGuard.Clear();
	}

	private static void SetupEquipWindow(int remaintime, int side)
	{
		// Zombie heroes choose a zombie type. Hide-and-seek side 2 gets the chooser with its
		// choose time stored and the crosshair off, and the other side gets the seek equipment
		// window. Every other mode gets the normal equipment window.
		Status.PrepareRemainTime = remaintime;
		if (DataPool.IsHeroZombie)
		{
			GameUIFacade.ShowZombieSelect();
		}
		else if (DataPool.IsHideSeek)
		{
			if (side == 2)
			{
				HideSeek.ChooseTime = remaintime;
				CrosshairPanel.Playing = false;
				SeekTigerMachine.Show();
			}
			else
			{
				SeekEquipWindow.Show();
			}
		}
		else
		{
			GameUIFacade.ShowEquip();
		}

		if (TargetPanel.Instance != null)
		{
			TargetPanel.Instance.Hide();
		}
	}

	private static void SetupPlayerWindow()
	{
		StatePanel.Instance.Show();
		TriggerPanel.Instance.Show();
		GameUIFacade.ShowOperation();

		if (Operations.Instance != null)
		{
			Operations.Instance.SetCrouch(false);
		}

		// Hider heroes get the hider window. Others get the common window only when Settings
		// exists.
		if (DataPool.IsHeroHider)
		{
			OperationWindow.Show(OperationWindow.Type.Hider);//隐藏者
		}
		else if (Settings.Instance != null)
		{
			OperationWindow.Show(OperationWindow.Type.Common);//普通
		}

        if (Status.mode != OfflineEvents.RangeMode)
        {
			RockerPanel.Instance.Show();
        }

		NotifyScoreBoard();
	}

	private static void NotifyScoreBoard()
	{
		// The countdown is 90 seconds in range mode, 900 while the guide runs, and otherwise the
		// rule's round time; during a round the remaining time replaces all of these. The
		// countdown mode is 0 while rounding and 1 otherwise.
		int seconds = 90;
		if (Status.mode != OfflineEvents.RangeMode)
		{
			// green mode
			seconds = AGreenGuider.IsDone ? DataPool.CurrentGameRule.roundTime : 900;
		}
		
        if (Status.Rounding){
            seconds = Status.RoundRemainTime;
        }
		EventManager.Dispatch(BattleEvent.CountDown_Round, new CountDown(seconds, (CountDownMode)(Status.Rounding ? 0 : 1)));

        EventManager.Dispatch(BattleEvent.Data_User_All, DataPool.HeroData);
    }

	private static void BornOperations(Warrior warrior, PlayerData data)
	{
		// 装备武器
		bool hero = DataPool.IsHero(data.roleid);
		// While the guide is not done, the hero starts on position 11 instead of the record's own
		// choice.
		int firstEquipPos = hero && AGreenGuider.IsUndone ? 11 : -1;//冲锋枪
		int weaponPos = data.GetEffectiveWeapon(firstEquipPos);

		data.PullWeapon(weaponPos);
		SetupWeapon(data.roleid, data.weaponid, data.AmmoID, data.ammoReserve, data.ammoInClip);

		if (hero)
		{
			UserData.Reset();
			// UserData gets an extra equipment id before the held weapon. Position 11 uses slot
			// 12, falling back to slot 50 when 12 is empty; position 12 and launchers use slot 50.
			if (weaponPos == 11)
			{
				int equipId = data.GetEquipID(12);
				UserData.ApplyWeapon(equipId == -1 ? data.GetEquipID(50) : equipId);
			}
			else if (weaponPos == 12)
            {
                UserData.ApplyWeapon(data.GetEquipID(50));
            }
            else if (Judger.IsLauncher(data.weaponid))
            {
                UserData.ApplyWeapon(data.GetEquipID(50));
            }
			UserData.ApplyWeapon(data.weaponid);

			Level.Instance.PlayBGMusic();
			SetupPlayerWindow();
			ExpenseData.CatchShopAmmo(data);

			DataPool.AmmoState(data);

			TeammateIndicator.Show();

			ItemModeLogic.Reset();

			//添加特技
			if (warrior.isBioHero && !CurrentRoom.instance.IsBiochemMode)
			{
				// Bio heroes outside a biochem room get prop 20 as a skill.
				Prop prop = GameData.instance.GetProp(20);
				if (prop != null)
				{
					ItemModeLogic.AddSkill(prop);
				}
			}
				
		}

		EventManager.Dispatch(BattleEvent.Player_Born, data);

		// Appear fires only for positive role ids.
		if (Appear != null && data.roleid > 0)
		{
			Appear(warrior);
		}
	}
	#endregion

	#region Align with Room from Tick & Fight
	
	public static void OnLoginFailed(ConnectionServer.FailedType t, int code)
	{
		CloseFight();
	}

	public static void CloseFight()
	{
        // quit fight
        CsQuit quit = new CsQuit(CurrentRoom.instance.id, 0);
        // Sends a quit for the current room, then runs the hero's RoleQuit locally, which tears
        // the battle down unless the vote check intervenes.
        GsServer.Instance.Send(quit);

		
		ClientManager.RoleQuit(DataPool.HeroID);
	}

	public static bool WatchBattleClose()
	{
		// Returns true only for the first call while online and in battle, because InBattle is
		// cleared here; the room is cleared and the reward delayed 2 seconds.
		if (Status.online && Status.InBattle)
		{
			Status.InBattle = false;

			// fix memory
			CurrentRoom.instance.Clear();
			if (BattlePanel.Instance != null)
			{
				BattlePanel.Instance.GameEnd();
			}

			if (Level.Instance != null && !Level.Instance.disposed)
			{
				Level.Instance.DelayReward(2);
			}
			return true;
		}
		return false;
	}

	private static void UpdateSideIndicators(PlayerData data)
	{
		// warning: cost
		if (IndicatorChanged != null)
		{
			IndicatorChanged();
		}

		// 只有刷新敌方的数据
		if (MonsterAlive != null)
		{
			// The living side-2 count is recomputed for side-2 records and for null records, and
			// only when MonsterAlive has listeners.
			if (data == null || data.side == 2)
			{
				int alives = DataPool.GetAlive(2);
				MonsterAlive(alives);
			}
		}
	}
	#endregion

	#region Ra

	public static void RangePrepare(int remaintime)
	{
		//standard process: level loaded -> start range -> check remaining time
		BattlePanel.Instance.Countdown(remaintime);		
	}

	public static void RangeStart(int remaintime)
	{
		// Range rounds set round state, start the countdown and play the start sound; RangeEnd
		// clears the state and shows the panel for the end reason.
		Status.SetRoundState(true);
		EventManager.Dispatch(BattleEvent.CountDown_Round, new CountDown(remaintime, CountDownMode.Run));

		AudioSystem("Round_Start");
	}

	public static void RangeEnd(RangeStyle rangeStyle)
	{
		Status.SetRoundState(false);

		if (RangePanel.Instance != null)
		{
			switch (rangeStyle)
			{
				case RangeStyle.NoTime:
					RangePanel.Instance.ShowNoTime();
					break;
				case RangeStyle.NoAmmo:
					RangePanel.Instance.ShowNoAmmo();
					break;
				case RangeStyle.NoHP:
					RangePanel.Instance.ShowNoHP();
					break;
			}
		}
	}
	#endregion

	#region FRP
	private static void AudioSystem(string name)
	{
		// Both audio helpers do nothing once Level is missing or disposed.
		if (Level.Instance != null && !Level.Instance.disposed)
		{
			AudioEffects.AudioSystem(name, Level.InstanceGo);
		}
	}

	private static void KillAudio(int num)
	{
		if (Level.Instance != null && !Level.Instance.disposed)
		{
			AudioEffects.KillAudio(num, Level.InstanceGo);
		}
	}

	#endregion
    #region Ping Hack Validation

    private static void TestHit(int shooterid, ShootDamage damage)
    {
        // Checks a shot on a dead target against local geometry. Zombies and melee weapons are
        // skipped, and a negative weapon id is logged and not checked. Each report returns, so at
        // most one report is sent per call.
        PlayerData shooterData = DataPool.GetPlayerData(shooterid);
        if (shooterData == null) return;
        if (shooterData.IsZombie || DataPool.IsZombie(shooterid)) return;
        if (Judger.IsMelee(shooterData.weaponpos))
        {
            return;
        }

        Vector3 src = damage.position.toVector3();
        Vector3 dir = damage.dir.toVector3();
        int gunid = shooterData.weaponid;
        if (gunid < 0)
        {
            hitsb.Remove(0, hitsb.Length);
            hitsb.Append("Fuck,");
            hitsb.Append("levelid=").Append(DataPool.LevelID);
            hitsb.Append("weaponid=").Append(gunid).Append(",");
            hitsb.Append("weaponpos=").Append(shooterData.weaponpos).Append(",");
            hitsb.Append("equips:");
            foreach (KeyValuePair<int, int> entry in shooterData.equips)
            {
                hitsb.Append(entry.Key).Append("=").Append(entry.Value);
            }
            Debug.LogError(hitsb.ToString());
            return;
        }

        // Penetration power of the shooter's weapon and ammo, compared below with each obstacle's
        // value.
        int penetration = AimAssistor.getPenetration(shooterData.weaponid, shooterData.AmmoID);

        RaycastHit[] hits = Physics.RaycastAll(src, dir, TestDistance, -6360325);
        foreach (TargetDamage target in damage.targets)
        {
            // tc is the target's hit point. ts holds the hits on the ray from tc back toward the
            // shot origin, no longer than the distance between them.
            Vector3 tc = target.targetpos.toVector3() + target.hitpos.toVector3();
            float distance = Vector3.Distance(tc, src);
            RaycastHit[] ts = Physics.RaycastAll(tc, -dir, distance, -6360325);
            float calc = distance;
            if (ts != null)
            {
                foreach (RaycastHit tss in ts)
                {
                    // A layer-20 collider that contains the shot origin is reported at once.
                    if (tss.collider.gameObject.layer == 20)
                    {
                        if (tss.collider.bounds.Contains(src))
                        {
                            shooterData.reported = true;
                            hitsb.Remove(0, hitsb.Length);
                            hitsb.Append("In HackLayer,");
                            hitsb.Append("levelid=").Append(DataPool.LevelID);
                            hitsb.Append("src=").Append(src).Append(",");
                            hitsb.Append("dir=").Append(dir).Append(",");
                            hitsb.Append("weapon=").Append(shooterData.weaponid);
                            Report(1, shooterid, hitsb.ToString());
                            return;
                        }
                    }
                }

                // A forward hit that FindHit matches to a backward hit is an obstacle crossed by
                // the shot, and ignored layers are skipped. An obstacle value of 0 or at least the
                // weapon's penetration is reported. Otherwise calc grows by APenetrator.Distance
                // for the thickness minus the thickness itself.
                for (int i = 0; i < hits.Length; i++)
                {
                    RaycastHit ht = hits[i];
                    int tssIndex = APenetrator.FindHit(ts, ht);
                    if (tssIndex != -1)
                    {
                        if (AWeapon.IsIgnoreLayer(ht))
                        {
                            //AWeapon通过某种条件控制ignoreTest
                            continue;
                        }
                        int penetrator = APenetrator.GetPenetration(ht);
                        if (penetrator == 0 || penetrator >= penetration)
                        {
                            hitsb.Remove(0, hitsb.Length);
                            hitsb.Append("Can't Penetrate,");
                            hitsb.Append("levelid=").Append(DataPool.LevelID);
                            hitsb.Append("src=").Append(src).Append(",");
                            hitsb.Append("dir=").Append(dir).Append(",");
                            hitsb.Append("weapon=").Append(shooterData.weaponid).Append(",");
                            hitsb.Append("penetration=").Append(penetration).Append(",");
                            hitsb.Append("hitspenetration=").Append(penetrator).Append(",");
                            hitsb.Append("hitscollider=").Append(ht.collider.name);
                            Report(1, shooterid, hitsb.ToString());
                            return;
                        }
                        float hppd = Vector3.Distance(ht.point, ts[tssIndex].point);
                        calc += APenetrator.Distance(hppd, penetrator, penetration) - hppd;
                    }
                }
            }
            // A reported distance more than TolerantSD below the computed path length is reported.
            if (target.sd < calc - TolerantSD)
            {
                shooterData.reported = true;
                hitsb.Remove(0, hitsb.Length);
                hitsb.Append("SD TooSmall,");
                hitsb.Append("levelid=").Append(DataPool.LevelID);
                hitsb.Append("src=").Append(src).Append(",");
                hitsb.Append("dir=").Append(dir).Append(",");
                hitsb.Append("des=").Append(tc).Append(",");
                hitsb.Append("weapon=").Append(shooterData.weaponid).Append(",");
                hitsb.Append("target.sd=").Append(target.sd).Append(",");
                hitsb.Append("calc.sd=").Append(calc);
                Report(1, shooterid, hitsb.ToString());
                return;
            }
        }
    }

    #endregion

    #region Validation

    public static void Response(ScGunChecksum check)
    {
        // Compares the reported texture and resource with the local item. An unknown weapon id is
        // reported like a resource mismatch, and every mismatch reports reason 3 and quits.
        Item item = GameData.instance.getItem(check.weaponid);
        if (item != null)
        {
            int userid = DataPool.HeroID;
            if (item.tex != check.tex)
            {
                Report(3, userid, "tex non-match");
                Commander.Quit(userid);
            }
            else if (!item.resource.Equals(check.resource))
            {
                Report(3, userid, "res non-match");
                Commander.Quit(userid);
            }
        }
        else
        {
            int userid = DataPool.HeroID;
            Report(3, userid, "res non-match");
            Commander.Quit(userid);
        }
    }

    public static void Report(int reason, int criminalid_, string extinfo)
    {
        // Sends the report tagged with the current room id.
        GsServer.Instance.Send(new CsReport(reason, criminalid_, extinfo, CurrentRoom.instance.id));
    }

    #endregion

    #region Services

    #region >> Biochemistry

    public static void Response(ScBioBoss boss)
    {
        // A boss message infects as matrix; ScBioInfected infects normally.
        Infected(boss.roleid, true);
    }

    public static void Response(ScBioInfected infected)
    {
        Infected(infected.roleid, false);
    }

    public static void Response(ScBioUseSkillBrd skillBrd)
    {
        Skill(skillBrd.roleid, skillBrd.skillid);
    }

    public static void Skill(int roleid, int skillid)
    {
        Warrior warrior = GetPlayer(roleid);
        if (warrior != null)
        {
            warrior.Skill(skillid);
        }

        // cd
        if (DataPool.IsHero(roleid))
        {
            // The hero's skill use starts the skill cooldown. The heal cooldown restarts only for
            // skills with a positive rageHpMinus.
            BioSkill s = DataPool.HeroData.Skill;
            if (s != null) {
                if (BattleEvent.SkillCD != null)
                {
                    BattleEvent.SkillCD(s.duration, s.cd);
                }
                if (BattleEvent.HealCD != null && s.rageHpMinus > 0)//治愈术带有减血效果
                {
                    BattleEvent.HealCD(DataPool.HeroData.Property.healWait);
                }
            }
        }
    }

    public static void Response(ScBioBoxDrop drop)
    {
        // Both box drops use int.MaxValue as timeout, with no owner or side.
        Level.Instance.AddDropItem("BioBox_01",
            drop.pos.toVector3(), DropInfo.FromItem(drop.dropid, 0, 0, 0, int.MaxValue));
    }

    public static void Response(ScBioBulletBoxDrop drop)
    {
        Level.Instance.AddDropItem("AmmoBox_01", 
			drop.pos.toVector3(), DropInfo.FromItem(drop.dropid, 0, 0, 0, int.MaxValue));
    }

    public static void Response(ScBioProtectLayer layer)
    {
        PlayerData player = DataPool.GetPlayerData(layer.roleid);
        if (player != null)
        {
            // A layer that drops from positive to below 1 has broken. A hero shooter then gets the
            // shield notice and sound; otherwise a hero victim gets notice 603.
            bool hero = DataPool.IsHero(layer.roleid);
            int old = player.protection;
            player.protection = layer.protect;

            if (old > 0 && player.protection < 1)
            {
                PlayerData shooter = DataPool.GetPlayerData(layer.attackid);
                if (shooter != null && DataPool.IsHero(shooter.roleid))
                {
                    AudioTools.PlayAudio(10019);
                    EventManager.Dispatch(BattleEvent.Notice_Private, PrivateKillNotice.From(PrivateKillNotice.Type.Shield));
                }
                else if (hero)
                {
                    BattleEvent.BioNotice(603, -1);
                }
            }

            if (hero && BattleEvent.ProtectionChanged != null)
            {
                BattleEvent.ProtectionChanged();
            }
        }
    }

    public static void Response(ScBioExp bioExp)
    {
        PlayerData data = DataPool.GetPlayerData(bioExp.roleid);
        if (data != null)
        {
            // Level is read before and after the new exp, and hpmax moves by the difference times
            // hpPlus: 2 to 4 with hpPlus 50 adds 100, and a drop subtracts. The UI reacts for the
            // hero, or for the viewed player while the hero is dead.
            int level = DataPool.BioLevel(data);
            data.bioExp = bioExp.exp;
            data.star = bioExp.starscore;

            bool upgrade = DataPool.IsHero(bioExp.roleid) ||
                (DataPool.viewid == bioExp.roleid && !DataPool.IsAlive(DataPool.HeroID));
            if (upgrade && BattleEvent.BioExpChange != null)
            {
                BattleEvent.BioExpChange();
            }
            int level2 = DataPool.BioLevel(data);
            if (level2 != level)
            {
                if (data.Property != null) data.hpmax += (level2 - level) * data.Property.hpPlus;

                if (level2 > level)
                {
                    if (upgrade)
                    {
                        AudioTools.PlayAudio(data.IsZombie ? 10031 : 10028);
                        EventManager.Dispatch(BattleEvent.Player_Injure, DataPool.GetPlayerData(DataPool.viewid));

                        BattleEvent.BioNotice(data.IsZombie ? 595 : 596, -1);
                    }

                    // upgrade effect
                    Warrior warrior = GetPlayer(bioExp.roleid);
                    if (warrior != null) 
                    {
                        // The level-up effect plays on any role that gains a level and still has a
                        // Warrior.
                        Level.Instance.AddLvlUpEffect(warrior.trans, data);
                    }
                }
            }
        }
    }

    public static void Response(ScBioUseSkillRes skillRes)
    {
        switch (skillRes.result)
        {
            // protection
            case 1:
                BattleEvent.BioNotice(591, -1);
                break;
            // stunned - disable skill
            case 2:
                break;
        }
    }

    public static void Response(ScBioAccDamage damage)
    {
        if (DataPool.IsHero(damage.roleid))
        {
            EventManager.Dispatch(BattleEvent.Notice_Private, PrivateKillNotice.From(PrivateKillNotice.Type.Blow));
        }
    }

    public static void Response(ScBioKnifeKill knifeKill)
    {
        PlayerData killer = DataPool.GetPlayerData(knifeKill.roleid);
        PlayerData deader = DataPool.GetPlayerData(knifeKill.killedid);
        if (killer != null && deader != null)
        {
            EventManager.Dispatch(BattleEvent.Notice_Public, new MessageNotice(611, new string[] { deader.name, killer.name }));
            if (UserManager.isOwner(knifeKill.killedid))
            {
                BattleEvent.BioNotice(612, 20);
            }
        }
    }

    private static void Infected(int roleid, bool matrix)
    {
        // A matrix infection stores MatrixRoleid and plays its sound, and announces it to everyone
        // but its owner.
        if (matrix)
        {
            DataPool.MatrixRoleid = roleid;
            AudioTools.PlayAudio(10023);
            if (!UserManager.isOwner(roleid))
            {
                BattleEvent.BioNotice(587, -1);
            }
        }

        PlayerData data = DataPool.GetPlayerData(roleid);
        // Only non-zombie records convert: side 2, matrix flag, exp reset. Indicators are
        // refreshed afterwards in every case.
        if (data != null && !data.IsZombie)
        {
            data.side = 2;
            data.IsMatrix = matrix;
            data.bioExp = 0;

            Warrior warrior = ClientManager.GetPlayer(roleid);
            
            if (DataPool.IsHero(roleid))
            {
                ACacheEffects.Add("Zombie_Fps_Morph", 5f);

                if (BattleEvent.ZombieChange != null)
                {
                    BattleEvent.ZombieChange();
                }

                if (matrix && warrior != null)
                {
                    warrior.Die();
                }

                // After the hero turns, the friend mark is removed from side-1 Warriors and added
                // to every other Warrior except matrix roles.
                foreach (var pair in players)
                {
                    warrior = pair.Value;
                    if (warrior.side == 1)
                    {
                        warrior.RemoveFriendMark();
                    }
                    else if (!DataPool.IsMatrix(warrior.roleid))
                    {
                        warrior.AttachFriendMark();
                    }
                }
            }
            else
            {
                // Other roles lose their behaviour and registry entry. A matrix role plays a death
                // animation at its old transform, picking one of two variants at random.
                if (warrior != null && warrior.behaviour != null)
                {
                    warrior.behaviour.EnableComponents(false);
                }                
                Remove(roleid);

                if (matrix && warrior != null && Level.Instance != null)
                {
                    Transform t = warrior.trans;

                    Level.Instance.PlayDeadAnimation(data, t.position, t.rotation, (UnityEngine.Random.Range(0f, 1f) < 0.5f), 1);
                }
            }
        }

        UpdateSideIndicators(data);
    }

    public static void Response(ScBioHero biohero)
    {
        // Hunter health: times is 50 in a biochem room and 4 otherwise, with the threshold times *
        // 100. hpmax 100 outside biochem becomes 400, while hpmax 500 stays. Zombies and existing
        // hunters are skipped.
        bool pd = CurrentRoom.instance.IsBiochemMode;
        int times = pd ? 50 : 4;
        int hp = times * 100;

        DataPool.BioHeros.Clear();
        DataPool.BioHeros.AddRange(biohero.heros);
        if (biohero.heros.Count > 0)
        {
            Quaternion bkgQuat = (Lod.cacheCameraTrans != null) ? Lod.cacheCameraTrans.rotation : Quaternion.identity;
            foreach (int roleid in biohero.heros)
            {
                PlayerData data = DataPool.GetPlayerData(roleid);
                if (data == null || data.IsZombie || data.IsHunter)
                {
                    continue;
                }

                data.IsHunter = true;
                if (data.hpmax < hp)
                {
                    data.hp = data.hpmax *= times;
                }

                // Actor and equipment are replaced with fixed hunter values before the role is
                // spawned again at its current position. The user's Warrior takes the camera
                // rotation.
                data.actorid = 1999;
                //数据池中保存背包类别所需值，但不等价装备的，如block，connonA。
                //数据池和模型所需的equip有统一需求，故此处不需要修改equip了
                data.equips.Clear();
                data.equips[50] = 8001;
               
                Warrior warrior = ClientManager.GetPlayer(roleid);
                if (warrior != null)
                {
                    if (warrior.isUser)
                    {
                        data.Transform(warrior.trans.position, bkgQuat);
                    }
                    else
                    {
                        data.Transform(warrior.trans.position, warrior.trans.rotation);

                    }
                }
                Born(data, true);
            }
            AudioTools.PlayAudio(10033);

            if (HunterIn != null)
            {
                HunterIn(true);
            }

            ACacheEffects.Add("yingxiongchuxian_Text", 5f);

            //伤害增加特效，不使用bioskill中的duration（服务器会进行计算）
            if (DataPool.BioHeros.IndexOf(DataPool.HeroID) != -1)
            {
                // The hero-hunter effect is added when the hero is in the list and removed
                // otherwise.
                ACacheEffects.Add("Zombie_Fps_Hero", 0f);
                EventManager.Dispatch(BattleEvent.Data_User_Equip, DataPool.HeroData);
                if (HeroHunterIn != null)
                {
                    HeroHunterIn();
                }
				
            }
            else
            {
                ACacheEffects.Remove("Zombie_Fps_Hero");
            }
        }
    }

    public static void Response(ScMonsterBorn born)
    {
        BornMonster(born.toBornData());
    }

    private static void BornMonster(BornData born)
    {
        // The first-monster sound plays once before round 2 and is skipped for observers.
        bool br = DataPool.IsObserver;
		if (Status.PVE_Round < 2 && DataPool.FirstMonster) {
			DataPool.FirstMonster = false;
			if (!br) AudioTools.PlayAudio(1204, true);
		}

        //只在服务器端，有native属性，客户端该属性来源于本地判断（目标为英雄）
        monsters.AddLast(born.roleid);
        // The native flag follows the target: set when the monster targets the hero.
        nativemonsters.Remove(born.roleid);
        if (DataPool.IsHero(born.targetid))
        {
            nativemonsters.Add(born.roleid);
        }
        //boss预警
        if (born.bosstype > 0)
        {
            // Boss spawns record MonsterBossId and warn observers or users with a Warrior.
            DataPool.MonsterBossId = born.roleid;
            if (br || GetUser() != null)
            {
				ACacheEffects.Add("P_Warning", 2f);
                AudioTools.PlayAudio(1201, true);
            }
        }
        Born(born);

    }

    public static void Response(ScMonsterTarget res)
    {
        // Stores both targets, recomputes the native flag, then chases the real target.
        PlayerData data = DataPool.GetPlayerData(res.monsterid);
        if (data != null)
        {
            data.targetid = res.targetid;
            data.attackaim = res.realtargetid;
        }

        nativemonsters.Remove(res.monsterid);
            
        if (DataPool.IsHero(res.targetid))
        {
            nativemonsters.Add(res.monsterid);
        }

            
        MonsterChase(res.monsterid, res.realtargetid, res.pos);
    }

    public static void Response(MonsterPosSync sync)
    {
        MonsterPosSync(sync.monsterid, sync.pos.toVector3());
    }

    public static void Response(ScMonsterAttack attack)
    {
        // The monster is synced to the attack position first. targetid, hpdamage and acdamage are
        // parallel lists read by the same index.
        Vector3 pos = attack.pos.toVector3();
        MonsterPosSync(attack.monsterid, pos);

        for (int i = 0; i < attack.targetid.Count; i++)
        {
            DamageTarget(attack.monsterid, attack.targetid[i], attack.hpdamage[i], attack.acdamage[i]);
        }

        if (attack.attackindex > 0)
        {
            DataPool.ClearAttackIndex(attack.monsterid, attack.attackindex);
        }
    }

    private static void DamageTarget(int monsterid, int targetid, float hpdamage, int acdamage)
    {
        // A building below half health shows damage.
        PlayerData target = DataPool.Damage(targetid, hpdamage, acdamage, 0);
        EventManager.Dispatch(BattleEvent.Player_Injure, target);

        if (PVE_Building.IsBuild(targetid) && target.HpRate < 0.5f)
        {
            //建筑物模拟损坏
            PVE_Building.Broken();
        }

        Warrior warrior = GetPlayer(targetid);
        if (warrior != null) {
            if (warrior.isUser) 
            {
                Vector3 pos;
                // The user's injury tip points at the monster's Warrior, or at its death position
                // with part 3; other targets get a hit effect 0.2 above their body.
                if (!HeroInjured(GetPlayer(monsterid), 2)) {
                    if (diePositions.TryGetValue(monsterid, out pos))
                    {
                        HeroInjured(pos, 3);
                    }
                }
            }
            else
            {
                int fx = TipInjure.GetHitFX(target, 2);
                Level.Instance.AddHitEffect(fx, warrior.BodyPosition + 0.2f * Vector3.up, Vector3.zero);
            }
        }
    }

    private static void MonsterPosSync(int monsterid, Vector3 pos)
    {
        // Native monsters move locally, so server positions for them are ignored.
        if (IsNativeMonster(monsterid)) return;
        
        Warrior monster = GetPlayer(monsterid);
        if (monster != null && monster.alive)
        {
            TPSMonsterBehaviour behaviour = monster.behaviour as TPSMonsterBehaviour;
            if (behaviour != null)
            {
                behaviour.monsterState.Sync(pos);
            }
        }
    }
    
    private static void MonsterChase(int monsterid, int targetid, com.syvanex.gclient.Vec3 pos)
    {
        Warrior warrior = GetPlayer(monsterid);
        if (warrior != null && warrior.alive)
        {
            Vector3 dest = warrior.trans.position;
            // Without a server position the monster keeps its own position as destination. It
            // chases a live target and otherwise patrols.
            if (pos.CompareTo(UnReachable) != 0) 
            {
				dest = pos.toVector3();
            }

            TPSMonsterBehaviour behaviour = warrior.behaviour as TPSMonsterBehaviour;
            if (behaviour != null && behaviour.enabled)
            {
                behaviour.syncMonsterPosToServer.enabled = Status.online && IsNativeMonster(monsterid);
                Warrior target = GetPlayer(targetid);
                if (target != null && target.alive)
                {
                    behaviour.monsterState.Chase(target, dest);
                }
                else
                {
                    behaviour.monsterState.Patrol(targetid);
                }
            }
        }
    }

    public static void PVERoundStart(ScPVERoundStart round)
    {
        // Only positive round numbers update state. Endless mode keeps the local remaining time,
        // and the round banner shows from round 2. The boss id is reset on every call.
        if (round.curr > 0)
        {
            Status.PVE_Round = round.curr;
            Status.PVE_Round_Max = round.round;
            if (!DataPool.IsEndless)
            {
                Status.RoundRemainTime = round.remaintime;
            }

            MixAudio.Go(false);
            EventManager.Dispatch(BattleEvent.CountDown_Round, new CountDown(Status.RoundRemainTime, CountDownMode.Run));

            if (round.curr > 1)
                BattlePanel.Instance.RoundStart(round.curr);
        }

        DataPool.MonsterBossId = int.MinValue;
    }

    public static void PVERoundClear(ScPVERondClear clear)
    {
        // Clearing releases round resources, shows the banner and reports zero living monsters.
        DataPool.PVERoundClear();
        Level.Instance.ReleasePveResources(clear.round);
        BattlePanel.Instance.RoundClear(clear.round);

        if (MonsterAlive != null)
        {
            MonsterAlive(0);
        }

        MixAudio.Go(true);

        PVEGuard.RoundClear();
    }

    public static void Response(ScPVEFreeRelive relive)
    {
        DataPool.SetFreeRelive(UserManager.GetUserId(), relive.times, 1073741823);
    }

    public static void Response(ScPVEReliveTimes relive)
    {
        DataPool.SetFreeRelive(relive.roleid, relive.times, relive.remaintime);
        // The owner with no relives left waits with the server's remaining time.
        if (UserManager.isOwner(relive.roleid) && relive.times < 1)
        {
            ClientManager.WaitRelive(relive.remaintime);
        }

        if (FreeReliveChanged != null)
        {
            FreeReliveChanged(relive.roleid);
        }
    }

    public static void Response(ScReliveOthers relive)
    {
        // Self-relives are ignored. The revived role is given hp 0.1, which its health view shows.
        if (relive.roleid == relive.reliveid) return;

        PlayerData reliver = DataPool.GetPlayerData(relive.roleid);
        PlayerData resuscitee = DataPool.GetPlayerData(relive.reliveid);

        if (reliver != null && resuscitee != null)
        {
            Callboard.Show(TextPool.Get(675, new object[] { reliver.name, resuscitee.name }));
        }

        if (resuscitee != null)
        {
            resuscitee.hp = 0.1f;
            EventManager.Dispatch(BattleEvent.Player_Injure, resuscitee);
        }
    }

    public static void Response(ScMonsterHide hide)
    {
        // Hides the monster with its sound and disappear effect.
        Warrior monster = GetPlayer(hide.monsterid);
        if (monster != null)
        {
            monster.Appear(false);
            AudioTools.PlayAudio(1025, monster.trans.position, 1f, false);
            TPSMonsterBehaviour behaviour = monster.behaviour as TPSMonsterBehaviour;
            if (behaviour != null) behaviour.Show(ALinkedEffects.Type.Disappear);
        }
    }

    public static void Response(ScMonsterAppear appear)
    {
        // The monster appears one unit ahead of its target, snapped to the nav mesh within 2, or
        // at the human centre when that fails.
        nativemonsters.Remove(appear.monsterid);
        if (DataPool.IsHero(appear.targetid))
        {
            nativemonsters.Add(appear.monsterid);
        }

        Vector3 pos;
        Quaternion quat;
        if (!TryGetPosition(appear.targetid, out pos, out quat))
        {
            pos = Level.Instance.HumanCenterPos;
        }

        AudioTools.PlayAudio(1025, pos, 1f, false);

        PlayerData data = DataPool.GetPlayerData(appear.monsterid);
        Warrior warrior = GetPlayer(appear.monsterid);
        // An existing Warrior takes the new stats and chases or patrols. A monster with no record
        // is spawned, and one with a record but no Warrior is left alone.
        if (warrior != null)
        {
            data.hp = appear.hp;
            data.ac = appear.ac;
            data.hpmax = appear.fullhp;
            data.acmax = appear.fullac;
            data.targetid = data.attackaim = appear.targetid;
            warrior.trans.position = pos;
            warrior.Appear(true);

            TPSMonsterBehaviour behaviour = warrior.behaviour as TPSMonsterBehaviour;
            if (behaviour != null)
            {
                behaviour.Show(ALinkedEffects.Type.Appear);
                Warrior target = ClientManager.GetPlayer(appear.targetid);
                if (target != null)
                {
                    behaviour.monsterState.Chase(target, pos);
                }
                else
                {
                    behaviour.monsterState.Patrol(appear.targetid);
                }
            }
        }
        else if (data == null)
        {
            BornData born = appear.toBornData();
            born.pos = pos;
            born.quat = quat;
            BornMonster(born);
        }
    }

    private static bool TryGetPosition(int roleid, out Vector3 pos, out Quaternion quat)
    {
        // Returns false when the nav mesh sample fails, even though pos and quat were filled. A
        // Warrior gives one unit forward, a record one unit to the right.
        pos = Vector3.zero;
        quat = Quaternion.identity;
        bool find = false;
        Warrior warrior = ClientManager.GetPlayer(roleid);
        if (warrior != null)
        {
            find = true;
            pos = warrior.trans.position + warrior.trans.forward;
            quat = warrior.trans.rotation;
        }
        else
        {
            PlayerData data = DataPool.GetPlayerData(roleid);
            if (data != null)
            {
                find = true;
                pos = data.position + Vector3.right;
                quat = data.rotation;
            }
        }
        if (find)
        {
            NavMeshHit hit;
            if (NavMesh.SamplePosition(pos, out hit, 2.0f, -1))
            {
                pos = hit.position;
                return true;
            }
        }
        return false;
    }

    public static void Response(MonsterSkillStart skill)
    {
        // Skill starts for native monsters are ignored.
        if (IsNativeMonster(skill.monsterid)) return;

        Warrior monster = GetPlayer(skill.monsterid);
        if (monster != null && monster.alive)
        {
            ((TPSMonsterBehaviour)monster.behaviour).monsterState.SkillStart(skill.skillid);
        }
    }

    public static void FillAmmo(int roleid, int ret)
    {
        // Result 1 refills and, for the hero, plays the sound and hides the bomb panel; result 2
        // cancels the panel's adding state.
        switch (ret)
        {
		case 0:
			break;
		case 1:
            FillBullet(roleid);
            if (DataPool.IsHero(roleid))
            {
                AudioTools.PlayAudio(10027);
                BombPanel.Instance.Hide();
            }
            break;
		case 2:
            BombPanel.Instance.HideOnAddingCancel();
            break;
        }
    }

    public static void Response(ScScoreOnly score)
    {
        PlayerData data = DataPool.GetPlayerData(score.roleid);
        if (data != null)
        {
            data.score = score.score;
            if (ScoreChanged != null)
            {
                ScoreChanged(score.roleid, score.score);
            }
        }
    }

    public static void Response(ScFinalTime final)
    {
        HideSeek.Final = true;
        Level.Instance.PlaySHMusic();
    }

    public static void Response(ScHideCampInfo info)
    {
        // Moves the role to side 2 once and stores its actor as the prop id.
        HideSeek.Attach(info.roleid, info.randid);
        PlayerData warrior = DataPool.GetPlayerData(info.roleid);

        if (warrior != null && warrior.side != 2)
        {
            warrior.side = 2;
            warrior.propid = warrior.actorid;
            warrior.actorid = 0;
        }
    }

    public static void Response(ScHideCampPoint point)
    {
        HideSeek.Point = point.curpoint;
    }

    public static void Response(ScHideChoose choose)
    {
        // nothing
    }

    public static void Response(ScReChooseThing rechoose)
    {
        // Negative times go to the seeker wait as their absolute value; others play audio 119 with
        // the time.
        if (rechoose.choosetime < 0)
        {
            //倒计时是-2 like this
            if (HideSeek.HeroIn && SeekerWaiting.Instance != null)
            {
                SeekerWaiting.Instance.Rechoose(Mathf.Abs(rechoose.choosetime));
            }
        }
        else
        {
            Level.Instance.PlayAudio(119, rechoose.choosetime);
        }
    }

    public static void Response(ScRoundWinProp winProp)
    {
        HideSeek.Win(winProp.props);
    }

    public static void Response(ScAdmire admire)
    {
        HideSeek.Praise(admire.admireroleid, admire.beadmireroleid, admire.beadmirenum);

        if (UserManager.isOwner(admire.admireroleid))
        {
            PlayerData p = DataPool.GetPlayerData(admire.beadmireroleid);
            if (p != null)
            {
                Callboard.Show(801, new object[] { p.name });
            }
        }
    }

    public static void Response(ScTaunt taunt)
    {
        Warrior w = ClientManager.GetPlayer(taunt.roleid);
        if (w != null)
        {
            AudioTools.PlayAudio(130, w.trans.position, 1, true);
            if (TauntNotify != null)
            {
                var pd = DataPool.GetPlayerData(taunt.roleid);
                if (pd != null)
                {
                    TauntNotify(pd.name);
                }
            }
        }
    }

    public static void Response(ScPropDrop drop) {
        Prop prop = GameData.instance.GetProp(drop.propid);
        if (prop != null && Level.Instance != null) {
            Level.Instance.AddDropItem(prop.boxResource, drop.pos.toVector3(), 
                DropInfo.FromProp(drop.dropid, drop.propid, int.MaxValue));
        }
    }
    #endregion

    public static void FillBullet(int roleId)
    {
        PlayerData data = DataPool.GetPlayerData(roleId);
        if (data == null)
        {
            return;
        }

        // A full refill applies unless the room is biochem; with no room the refill is full.
        bool full = CurrentRoom.instance == null || !CurrentRoom.instance.IsBiochemMode;
        data.FillAmmoAll(full);

        Warrior warrior = GetPlayer(roleId);
        if (warrior != null && warrior.weapon != null)
        {
            warrior.weapon.ReFull(full);
        }

        if (DataPool.IsHero(roleId))
        {
            AudioTools.PlayAudio(10027);
            Callboard.Show(592);
            EventManager.Dispatch(BattleEvent.Data_User_Ammo, data);
            if (Operations.Instance != null)
            {
                Operations.Instance.RefreshGrenades();
            }
        }
    }

    public static void FillBioHP(int roleId)
    {
        PlayerData data = DataPool.GetPlayerData(roleId);
        if (data == null)
        {
            return;
        }
			
        // Heals 1000 and restores armour to acmax through negative damage.
        data.Damage(-1000f, -data.acmax, 0);

        if (DataPool.IsHero(roleId))
        {
            AudioTools.PlayAudio(10030);
            Callboard.Show(593);
            EventManager.Dispatch(BattleEvent.Data_User_HpAc, data);
        }
    }

    public static void FillHP(int roleId)
    {
        PlayerData data = DataPool.GetPlayerData(roleId);
        if (data != null)
        {
            data.FillHP();

            if (DataPool.IsHero(roleId))
            {
                Callboard.Show(9013);
            }
        }
    }
	#endregion

	#region GTools
	
	public static void Response(ScEquipPosChange equip)
	{
		PlayerData data = DataPool.GetPlayerData(equip.roleid);
		if (data != null)
		{
			// A positive weapon sets the slot; zero or negative removes it.
			if (equip.weapon > 0)
			{
				data.equips[equip.pos] = equip.weapon;
			}
			else
			{
				data.equips.Remove(equip.pos);
			}
		}
	}
	#endregion
}
