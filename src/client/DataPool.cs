using System.Collections.Generic;
using UnityEngine;
using client.data;
using com.syvanex.data;
using com.syvanex.gclient;

namespace client
{
	/// <summary>
	/// The match's data on this client: every fighter's PlayerData, the hero, the mode, map and rule
	/// being played (from the room online, from OfflineData offline) and the clock shared with the
	/// room server. Changes to the hero are dispatched as BattleEvent.Data_User_* events.
	/// </summary>
	public static class DataPool
	{
		static readonly Dictionary<int, PlayerData> players = new Dictionary<int, PlayerData>();
		static readonly Dictionary<int, ReliveState> relives = new Dictionary<int, ReliveState>();
		static readonly Dictionary<int, int> attackIndices = new Dictionary<int, int>();
		static readonly Dictionary<int, int> vips = new Dictionary<int, int>();
		static GameObject announcer;

		public static readonly List<int> BioHeros = new List<int>();

		public static int viewid = -1;
		public static bool isSighting;
		public static bool isNoOneKilled = true;
		public static bool FirstMonster = true;
		public static int MonsterBossId = int.MinValue;
		public static int MatrixRoleid = -1;
		public static int Energy, Diamond, Money;

		public static int rtti, initRtti;
		public static long baseServerTime, baseClientTime;
		public static long lastSyncServerTime;
		public static float lastSyncNativeTime;

		public static void Reset()
		{
			players.Clear();
			relives.Clear();
			attackIndices.Clear();
			vips.Clear();
			BioHeros.Clear();
			viewid = -1;
			isSighting = false;
			isNoOneKilled = true;
			FirstMonster = true;
			MonsterBossId = int.MinValue;
			MatrixRoleid = -1;
			Energy = Diamond = Money = 0;
			lastSyncServerTime = 0;
			lastSyncNativeTime = 0f;
			DelegateAnnoucer();
		}

		/// <summary>
		/// Back from the background the sync packets start over, so none is taken as stale.
		/// </summary>
		public static void OnApplicationRestored()
		{
			lastSyncServerTime = 0;
		}

		#region players

		public static PlayerData AddPlayer(BornData born)
		{
			PlayerData data;
			if (players.TryGetValue(born.roleid, out data))
			{
				data.Born(born);
			}
			else
			{
				data = new PlayerData(born);
				players.Add(born.roleid, data);
			}
			return data;
		}

		public static PlayerData RemovePlayer(int roleid)
		{
			PlayerData data;
			if (players.TryGetValue(roleid, out data))
			{
				players.Remove(roleid);
			}
			relives.Remove(roleid);
			return data;
		}

		public static PlayerData GetPlayerData(int roleid)
		{
			PlayerData data;
			players.TryGetValue(roleid, out data);
			return data;
		}

		/// <summary>Everyone, in scoreboard order.</summary>
		public static List<PlayerData> AllPlayers
		{
			get
			{
				List<PlayerData> list = new List<PlayerData>(players.Values);
				list.Sort(ByScore);
				return list;
			}
		}

		/// <summary>A side's fighters, in scoreboard order.</summary>
		public static List<PlayerData> GetPlayerDatas(int side)
		{
			List<PlayerData> list = new List<PlayerData>();
			foreach (PlayerData data in players.Values)
			{
				if (data.side == side) list.Add(data);
			}
			list.Sort(ByScore);
			return list;
		}

		/// <summary>Higher score first, then more kills, then fewer deaths.</summary>
		static int ByScore(PlayerData a, PlayerData b)
		{
			if (a.score != b.score) return b.score - a.score;
			if (a.killnum != b.killnum) return b.killnum - a.killnum;
			return a.deathtimes - b.deathtimes;
		}

		/// <summary>
		/// The living fighters a dead hero or an observer may watch: his own side's, or everyone's
		/// when watching or in a free-for-all.
		/// </summary>
		public static List<int> NavigablePlayers()
		{
			bool all = IsObserver || Judger.IsAlone(GameMode);
			int side = HeroSide;
			List<int> list = new List<int>();
			foreach (PlayerData data in players.Values)
			{
				if (data.Alive && !IsHero(data.roleid) && !IsPvEMonster(data.roleid) && (all || data.side == side))
				{
					list.Add(data.roleid);
				}
			}
			return list;
		}

		public static string GetPlayerName(int roleid)
		{
			PlayerData data = GetPlayerData(roleid);
			return data != null ? data.name : string.Empty;
		}

		public static int GetAlive(int side)
		{
			int count = 0;
			foreach (PlayerData data in players.Values)
			{
				if (data.side == side && data.Alive) count++;
			}
			return count;
		}

		public static bool IsAlive(int roleid)
		{
			PlayerData data = GetPlayerData(roleid);
			return data != null && data.Alive;
		}

		#endregion

		#region hero

		public static int HeroID
		{
			get { return UserManager.GetUserId(); }
		}

		public static PlayerData HeroData
		{
			get { return GetPlayerData(HeroID); }
		}

		public static int HeroSide
		{
			get
			{
				PlayerData data = HeroData;
				if (data != null) return data.side;
				return Status.online ? CurrentRoom.instance.selfSide : OfflineData.UserSide;
			}
		}

		public static bool IsHero(int roleid)
		{
			return roleid == HeroID;
		}

		public static bool IsRobot(int roleid)
		{
			return ClientManager.IsRobot(roleid);
		}

		public static bool IsPvEMonster(int roleid)
		{
			return ClientManager.IsMonster(roleid);
		}

		/// <summary>
		/// Roles this client acts for: the hero, online the monsters chasing him (native: TPSMonsterBehaviour
		/// sends their attacks), and offline also the robots and monsters it runs.
		/// </summary>
		public static bool IsRelated(int roleid)
		{
			return IsHero(roleid) || (Status.online ? ClientManager.IsNativeMonster(roleid) : IsRobot(roleid) || IsPvEMonster(roleid));
		}

		public static bool IsUnrelated(int roleid)
		{
			return !IsRelated(roleid);
		}

		public static bool IsZombie(int roleid)
		{
			PlayerData data = GetPlayerData(roleid);
			return data != null && data.IsZombie;
		}

		public static bool IsHider(int roleid)
		{
			PlayerData data = GetPlayerData(roleid);
			return IsHideSeek && data != null && data.side == 2;
		}

		public static bool IsMatrix(int roleid)
		{
			PlayerData data = GetPlayerData(roleid);
			return data != null && data.IsMatrix;
		}

		public static bool IsHeroZombie
		{
			get { return IsZombie(HeroID); }
		}

		public static bool IsHeroHider
		{
			get { return IsHider(HeroID); }
		}

		public static bool IsObserver
		{
			get { return Status.online && CurrentRoom.instance.isObserver; }
		}

		/// <summary>A dead hero watching another fighter in a biochemistry match.</summary>
		public static bool IsBioObserving
		{
			get { return IsBiochemMode && viewid != -1 && !IsAlive(HeroID); }
		}

		public static void ClearZombieTag()
		{
			foreach (PlayerData data in players.Values)
			{
				data.IsMatrix = false;
				data.IsHunter = false;
			}
			MatrixRoleid = -1;
			BioHeros.Clear();
		}

		#endregion

		#region mode

		public static int GameMode
		{
			get { return Status.online ? CurrentRoom.instance.gamemode : OfflineData.GameMode; }
		}

		public static int EquipLimit
		{
			get { return Status.online ? CurrentRoom.instance.equiplimitid : OfflineData.EquipLimit; }
		}

		public static int MapID
		{
			get { return Status.online ? CurrentRoom.instance.mapid : OfflineData.MapID; }
		}

		public static Map CurrentMap
		{
			get { return CsGameRuleMgr.instance.getMap(MapID); }
		}

		public static GameRule CurrentGameRule
		{
			get { return CsGameRuleMgr.instance.FindRule(MapID, GameMode); }
		}

		public static int LevelID
		{
			get
			{
				GameRule rule = CurrentGameRule;
				return rule != null ? rule.id : -1;
			}
		}

		public static string ModeName
		{
			get { return EquipCondition.GetModeName(GameMode, EquipLimit); }
		}

		public static bool IsPvEMode
		{
			get { return Judger.IsPvE(GameMode); }
		}

		public static bool IsBiochemMode
		{
			get { return Judger.IsBiochemistry(GameMode); }
		}

		public static bool IsHideSeek
		{
			get { return Judger.IsHide(GameMode); }
		}

		public static bool IsEndless
		{
			get { return Status.online && CurrentRoom.lineid == 513; }
		}

		public static bool IsMatch
		{
			get { return Status.online && CurrentRoom.lineid == 514; }
		}

		/// <summary>The vote to kick a player is offered online, but in matches, biochem, PvE and hide-and-seek.</summary>
		public static bool CanVoteKick
		{
			get { return Status.online && !IsMatch && !IsBiochemMode && !IsPvEMode && !IsHideSeek; }
		}

		public static bool IsDarkMode
		{
			get { return Status.online && CurrentRoom.instance.isBlackMode; }
		}

		public static bool AutoAiming
		{
			get { return Status.online ? CurrentRoom.instance.isAutioAim : OfflineData.IsAutoAim; }
		}

		/// <summary>Modes where a first kill is announced.</summary>
		public static bool IsNoKiller
		{
			get { return !IsPvEMode && !IsBiochemMode && !IsHideSeek; }
		}

		public static bool HasRelive
		{
			get { return IsPvEMode || IsBiochemMode || Judger.IsAlone(GameMode) || (CurrentGameRule != null && CurrentGameRule.round <= 1); }
		}

		#endregion

		#region changes

		/// <summary>
		/// Applies damage (negative heals) to a fighter; the hero's new health goes out as
		/// Data_User_HpAc.
		/// </summary>
		public static PlayerData Damage(int roleid, float hpdamage, float acdamage, float sapihpdamage)
		{
			PlayerData data = GetPlayerData(roleid);
			if (data == null) return null;
			data.Damage(hpdamage, acdamage, sapihpdamage);
			if (IsHero(roleid) || roleid == viewid)
			{
				EventManager.Dispatch(BattleEvent.Data_User_HpAc, data);
			}
			return data;
		}

		public static void Notify(PlayerData data)
		{
			if (data != null && (IsHero(data.roleid) || data.roleid == viewid))
			{
				EventManager.Dispatch(BattleEvent.Data_User_All, data);
			}
		}

		public static void Kills(int roleid, int killnum)
		{
			PlayerData data = GetPlayerData(roleid);
			if (data != null) data.killnum = killnum;
		}

		public static void SetCrouchState(int roleid, bool crouched)
		{
			PlayerData data = GetPlayerData(roleid);
			if (data != null) data.crouched = crouched;
		}

		public static void VIPStatusChanged(int roleid, int vip)
		{
			vips[roleid] = vip;
		}

		public static void EnergyChanged(int energy, bool force)
		{
			Energy = energy;
		}

		public static void DiamondChanged(int diamond)
		{
			Diamond = diamond;
		}

		public static void MoneyChanged(int money)
		{
			Money = money;
		}

		/// <summary>
		/// A fighter changed his bullet type; one not met before gets a data entry.
		/// </summary>
		public static PlayerData BulletChanged(int roleid, int bullettype)
		{
			PlayerData data = GetPlayerData(roleid);
			if (data == null)
			{
				data = new PlayerData(roleid);
				players.Add(roleid, data);
			}
			data.AmmoID = bullettype;
			return data;
		}

		public static void AmmoState(PlayerData data)
		{
			if (data != null && IsHero(data.roleid))
			{
				EventManager.Dispatch(BattleEvent.Data_User_Ammo, data);
			}
		}

		public static void AmmoChanged(int roleid, int inclip, int reserve)
		{
			PlayerData data = GetPlayerData(roleid);
			if (data == null) return;
			data.AmmoChange(inclip, reserve);
			AmmoState(data);
		}

		public static void AmmoChanged(PlayerData data, bool isHero, int inclip, int reserve)
		{
			if (data == null) return;
			data.AmmoChange(inclip, reserve);
			if (isHero) AmmoState(data);
		}

		/// <summary>A shot takes one from the full reserve that a refill gives back.</summary>
		public static void AmmoReduce(PlayerData data, bool isHero)
		{
			if (data != null && data.AmmoReserveFull > 0 && data.ammoInClip + data.ammoReserve <= data.AmmoReserveFull)
			{
				data.AmmoReserveFull--;
			}
		}

		/// <summary>Everyone gets full health, armour and ammo (a new round).</summary>
		public static void FillAll()
		{
			foreach (PlayerData data in players.Values)
			{
				if (!data.Alive) continue;
				data.FillHP();
				data.FillAmmoAll(true);
			}
			AmmoState(HeroData);
			Notify(HeroData);
		}

		public static void PVERoundClear()
		{
			attackIndices.Clear();
			FirstMonster = true;
		}

		public static void SetFreeRelive(int roleid, int times, int remaintime)
		{
			ReliveState state;
			if (!relives.TryGetValue(roleid, out state))
			{
				state = new ReliveState();
				relives.Add(roleid, state);
			}
			state.times = times;
			state.remaintime = remaintime;
		}

		public static ReliveState GetReliveState(int roleid)
		{
			ReliveState state;
			relives.TryGetValue(roleid, out state);
			return state;
		}

		/// <summary>A biochemistry fighter's level: one per 100 experience.</summary>
		public static int BioLevel(PlayerData data)
		{
			return data == null ? 0 : data.bioExp / 100;
		}

		/// <summary>Numbers a monster's attack; the server's answer clears it.</summary>
		public static int ApplyAttackIndex(int monsterid)
		{
			int index;
			attackIndices.TryGetValue(monsterid, out index);
			attackIndices[monsterid] = ++index;
			return index;
		}

		public static void ClearAttackIndex(int monsterid, int index)
		{
			int current;
			if (attackIndices.TryGetValue(monsterid, out current) && current <= index)
			{
				attackIndices.Remove(monsterid);
			}
		}

		#endregion

		#region room sync

		/// <summary>
		/// After the room login the client announces itself over UDP until its hero is created.
		/// </summary>
		public static void InitAnnoucer()
		{
			if (announcer != null) return;
			announcer = new GameObject("PlayerAnnouncer");
			announcer.AddComponent<PlayerAnnouncer>();
			Object.DontDestroyOnLoad(announcer);
		}

		public static void DelegateAnnoucer()
		{
			if (announcer != null)
			{
				Object.Destroy(announcer);
				announcer = null;
			}
		}

		/// <summary>A server time (ms) in this client's clock (seconds).</summary>
		public static float getLocalTime(long servertime)
		{
			return (baseClientTime + (servertime - baseServerTime)) / 1000f;
		}

		/// <summary>
		/// A sync that arrives later than the clock expects raises the round trip estimate; the
		/// estimate never falls below the one the pings measured.
		/// </summary>
		public static void RefreshRTTI(long servertime)
		{
			long expected = baseClientTime + (servertime - baseServerTime);
			long now = (long)(1000f * Time.realtimeSinceStartup);
			rtti = Mathf.Max(initRtti, (int)(now - expected) * 2);
		}

		#endregion
	}
}
