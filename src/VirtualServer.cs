/*
 * Holds the shared fighter records and the battle hooks that offline modes override. Connect
 * starts the subclass's Run coroutine. OnDestroy stops it and wipes the records, so the records
 * never outlive the server. The records are static, so one battle's set exists at a time.
 * AddRecord and RemoveRecord keep the id lookup and the two side lists in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using client;
using client.data;
using com.syvanex.fight;
using com.syvanex.gclient;

/// <summary>
/// Base of the servers an offline battle runs inside the client. It keeps the fighters' records
/// by side and drives the battle from Connect; what it decides reaches the battle through the
/// same ClientManager calls the room server's messages make.
/// </summary>
public abstract class VirtualServer : MonoBehaviour
{
	public static readonly List<PlayerRecord> allianceRecords = new List<PlayerRecord>();
	public static readonly List<PlayerRecord> rebelRecords = new List<PlayerRecord>();
	protected static readonly Dictionary<int, PlayerRecord> records = new Dictionary<int, PlayerRecord>();

	/// <summary>The server of the offline battle being played.</summary>
	public static VirtualServer Current { get; private set; }

	private int grenadeSerial;

	public virtual void Awake()
	{
		Current = this;
	}

	public void Connect(float delay)
	{
		StartCoroutine(Run(delay));
	}

	protected abstract IEnumerator Run(float delay);

	public virtual void OnDestroy()
	{
		StopAllCoroutines();
		ClearRecords();
		if (Current == this) Current = null;
	}

	#region requests every offline battle answers alike

	public virtual void Shoot(int roleid, Vector3 from, Vector3 dir, List<TargetHit> targets)
	{
	}

	public virtual void MultiShoot(int roleid, List<ShootHit> hits)
	{
	}

	public virtual void Quit(int roleid)
	{
		RemoveRecord(roleid);
		ClientManager.RoleQuit(roleid);
	}

	public void ChangeWeapon(int roleid, int weaponpos, int bulletnum)
	{
		ClientManager.WeaponChange(roleid, weaponpos, bulletnum);
	}

	/// <summary>
	/// The serial counts throws over this server's life: the first throw is signed 1, the next 2.
	/// </summary>
	public void ThrowGrenade(int roleid, Vector3 from, Vector3 speed, int grenadeid)
	{
		// The thrower's own projectile is already flying; it takes its serial here.
		ProjectileLogger.Sign(grenadeid, ++grenadeSerial);
	}

	public virtual void ExplodeGrenade(int roleid, Vector3 from, int grenadeid, int serial)
	{
		// Reports an empty damage list, so no target takes damage unless a subclass overrides
		// this.
		ClientManager.GrenadeExplode(roleid, grenadeid, serial, from, new List<TargetDamage>());
	}

	public void FillBullet(int roleid)
	{
		// No call is made when the role has no player data.
		PlayerData data = DataPool.GetPlayerData(roleid);
		if (data != null) ClientManager.FillBullet(roleid, data.weaponpos);
	}

	public void FillBulletStop(int roleid, int times)
	{
		PlayerData data = DataPool.GetPlayerData(roleid);
		if (data != null) ClientManager.FillBulletStop(roleid, data.weaponpos, times);
	}

	public virtual void Fall(int roleid, float velocityY)
	{
	}

	public void Skill(int roleid, int skillid)
	{
		ClientManager.Skill(roleid, skillid);
	}

	public void Pickup(int roleid, int dropid)
	{
		ClientManager.PickupItem(roleid, dropid);
	}

	#endregion

	public static PlayerRecord GetRecord(int roleid)
	{
		PlayerRecord record;
		// Returns null for an unknown role id.
		records.TryGetValue(roleid, out record);
		return record;
	}

	protected static List<PlayerRecord> SideRecords(int side)
	{
		// Any side other than REBEL, UNKNOWN included, falls into the alliance list.
		return side == Sides.REBEL ? rebelRecords : allianceRecords;
	}

	protected static PlayerRecord AddRecord(int roleid, string name, int side, RobotData robot)
	{
		// Removing first keeps one record per role id, so re-adding a role under another side
		// moves it rather than leaving it in both lists.
		RemoveRecord(roleid);
		PlayerRecord record = new PlayerRecord { roleid = roleid, name = name, side = side, robot = robot };
		records.Add(roleid, record);
		SideRecords(side).Add(record);
		return record;
	}

	protected static void RemoveRecord(int roleid)
	{
		PlayerRecord record;
		if (records.TryGetValue(roleid, out record))
		{
			records.Remove(roleid);
			SideRecords(record.side).Remove(record);
		}
	}

	protected static void ClearRecords()
	{
		records.Clear();
		allianceRecords.Clear();
		rebelRecords.Clear();
	}
}
