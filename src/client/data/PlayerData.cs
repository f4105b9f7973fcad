using System.Collections.Generic;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.gclient;

namespace client.data
{
	/// <summary>
	/// One fighter's state in the match: who he is, where he was born, his health, armour, score and
	/// the equipment in each slot with the ammo left in it. Kept by DataPool.
	/// </summary>
	public class PlayerData
	{
		public int roleid;
		public string name;
		public int rank;
		public int head;
		public int side;
		public int actorid;
		public int propid;
		public int monsterid;
		public int targetid;
		public int attackaim;

		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Quaternion initQuat = Quaternion.identity;

		public float hp, hpmax;
		public float ac, acmax;
		public int protection;
		public bool invincible;
		public bool joined;
		public bool crouched;
		public bool reported;

		public int killnum, deathtimes, score, combokill;
		public int bioExp, star;
		public bool IsMatrix;
		public bool IsHunter;
		public float ArmorDown;

		/// <summary>Equipment id by slot (11 main, 12 vice, 41 grenade, 42 flash, 50 dagger...).</summary>
		public readonly Dictionary<int, int> equips = new Dictionary<int, int>();
		public int weaponpos;
		public int AmmoID = -1;

		readonly Dictionary<int, int> clips = new Dictionary<int, int>();
		readonly Dictionary<int, int> reserves = new Dictionary<int, int>();
		readonly Dictionary<int, int> reserveFulls = new Dictionary<int, int>();

		public PlayerData(int roleid)
		{
			this.roleid = roleid;
		}

		public PlayerData(BornData born) : this(born.roleid)
		{
			Born(born);
		}

		/// <summary>
		/// A (re)birth: the born message's figures replace the old ones, the score is kept.
		/// </summary>
		public void Born(BornData born)
		{
			if (!string.IsNullOrEmpty(born.name)) name = born.name;
			rank = born.rank;
			side = born.side;
			actorid = born.actorid;
			propid = born.propid;
			monsterid = born.monsterid;
			targetid = attackaim = born.targetid;
			position = born.pos;
			rotation = initQuat = born.quat;
			hpmax = born.hpmax;
			hp = born.hp;
			acmax = born.acmax;
			ac = born.ac;
			invincible = false;
			crouched = false;
			equips.Clear();
			foreach (KeyValuePair<int, int> pair in born.equips)
			{
				equips[pair.Key] = pair.Value;
			}
			FillAmmoAll(true);
			weaponpos = GetEffectiveWeapon(born.weaponpos);
		}

		public bool Alive
		{
			get { return hp > 0f; }
		}

		public float HpRate
		{
			get { return hpmax <= 0f ? 0f : hp / hpmax; }
		}

		/// <summary>A fighter of the infected side in a biochemistry match.</summary>
		public bool IsZombie
		{
			get { return side == 2 && Judger.IsBiochemistry(DataPool.GameMode); }
		}

		public BioProperty Property
		{
			get
			{
				Role role = CsRoleMgr.instance.GetRoleById(actorid);
				return role == null ? null : GameData.instance.GetBioProperty(role.bioProperty);
			}
		}

		public BioSkill Skill
		{
			get
			{
				Role role = CsRoleMgr.instance.GetRoleById(actorid);
				return role == null ? null : GameData.instance.GetBioSkill(role.bioSkill);
			}
		}

		public void Figure(string name, int rank, int head)
		{
			this.name = name;
			this.rank = rank;
			this.head = head;
		}

		public void Transform(Vector3 pos, Quaternion quat)
		{
			position = pos;
			rotation = quat;
		}

		public void ScoreChange(int killnum, int deathtimes, int score)
		{
			this.killnum = killnum;
			this.deathtimes = deathtimes;
			this.score = score;
		}

		/// <summary>
		/// Takes the damage off the armour and the health (a negative value heals), each kept
		/// between 0 and its maximum.
		/// </summary>
		public void Damage(float hpdamage, float acdamage, float sapihpdamage)
		{
			hp = Mathf.Clamp(hp - hpdamage - sapihpdamage, 0f, hpmax);
			ac = Mathf.Clamp(ac - acdamage, 0f, acmax);
		}

		public void FillHP()
		{
			hp = hpmax;
			ac = acmax;
		}

		public void Die()
		{
			hp = 0f;
			combokill = 0;
			invincible = false;
		}

		#region weapons

		public int GetEquipID(int pos)
		{
			int id;
			return equips.TryGetValue(pos, out id) ? id : -1;
		}

		public int weaponid
		{
			get { return GetEquipID(weaponpos); }
		}

		/// <summary>
		/// The slot to hold: the one asked for if it has an equipment, else the first equipped of
		/// main, vice, dagger, grenade.
		/// </summary>
		public int GetEffectiveWeapon(int firstpos)
		{
			if (GetEquipID(firstpos) != -1) return firstpos;
			foreach (int pos in new[] { 11, 12, 50, 41, 42 })
			{
				if (GetEquipID(pos) != -1) return pos;
			}
			return firstpos;
		}

		public int GetAmmoInClip(int pos)
		{
			int n;
			return clips.TryGetValue(pos, out n) ? n : 0;
		}

		public int GetAmmoNum(int pos)
		{
			int n;
			return reserves.TryGetValue(pos, out n) ? n : 0;
		}

		public int ammoInClip
		{
			get { return GetAmmoInClip(weaponpos); }
			set { clips[weaponpos] = value; }
		}

		public int ammoReserve
		{
			get { return GetAmmoNum(weaponpos); }
			set { reserves[weaponpos] = value; }
		}

		public int AmmoReserveFull
		{
			get
			{
				int n;
				return reserveFulls.TryGetValue(weaponpos, out n) ? n : 0;
			}
			set { reserveFulls[weaponpos] = value; }
		}

		public void AmmoChange(int inclip, int reserve)
		{
			ammoInClip = inclip;
			ammoReserve = reserve;
		}

		public void PullWeapon(int pos)
		{
			weaponpos = pos;
		}

		public void PickWeapon(int gunid, int pos)
		{
			equips[pos] = gunid;
			weaponpos = pos;
			Fill(pos);
		}

		public void ReplaceWeapon(int gunid, int reserve)
		{
			equips[weaponpos] = gunid;
			Fill(weaponpos);
			ammoReserve = reserve;
		}

		/// <summary>
		/// Loads every slot with a full clip and reserve; with full false, only empty reserves are
		/// topped up.
		/// </summary>
		public void FillAmmoAll(bool full)
		{
			foreach (int pos in new List<int>(equips.Keys))
			{
				if (full || GetAmmoNum(pos) < 1) Fill(pos);
			}
		}

		void Fill(int pos)
		{
			int id = GetEquipID(pos);
			Gun gun = id == -1 ? null : GameData.instance.GetGun(id);
			int clip = gun != null ? gun.clip : (id == -1 ? 0 : 1);
			int total = gun != null ? gun.ammo : clip;
			clips[pos] = clip;
			reserves[pos] = reserveFulls[pos] = Mathf.Max(0, total - clip);
		}

		#endregion
	}
}
