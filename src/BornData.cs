using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Everything needed to (re)spawn one role: who it is, its side, looks, equipment, health and
/// where it stands. Online it comes from the room server's born messages, offline from
/// OfflineAssist; ClientManager.Born hands it to DataPool.AddPlayer.
/// </summary>
public class BornData
{
	public int roleid;
	public string name = string.Empty;
	public int rank;
	public int side;
	public int actorid;
	public int monsterid = -1;
	public int propid = -1;
	public int targetid = -1;
	public int bosstype;
	public float hp;
	public float hpmax;
	public int ac;
	public int acmax;
	public int weaponpos = -1;
	/// <summary>equip position -> item id</summary>
	public Dictionary<int, int> equips = new Dictionary<int, int>();
	public Vector3 pos;
	public Quaternion quat = Quaternion.identity;

	/// <summary>
	/// Places the born role on the given spawn point.
	/// </summary>
	public void Transform(Transform point)
	{
		if (point != null)
		{
			pos = point.position;
			quat = point.rotation;
		}
	}
}
