using System;
using System.Collections.Generic;
using com.syvanex.data;
using com.syvanex.equip;
using UnityEngine;

/// <summary>
/// The player's equipment sets (weapon by slot), the actors he owns (with their expiry) and the
/// actor chosen for each side, as the server syncs them; buying actors and repairing items.
/// </summary>
public static class EquipManager
{
	/// <summary>A set's strength: a star score and its defence, fire and move (0 to 1).</summary>
	public class EquipScore
	{
		public int score;
		public float def;
		public float fire;
		public float move;
	}

	public static event Action<int> onEquipItemRepaired;
	public static event Action<int> onBuyActor;

	/// <summary>The actor the shop or barrack shows for buying.</summary>
	public static Role purchasingActor;

	static readonly List<Equip> equips = new List<Equip>();
	/// <summary>Owned actors and when each expires (server seconds, 0 for never).</summary>
	static readonly Dictionary<int, long> actors = new Dictionary<int, long>();
	/// <summary>The actor chosen for each side.</summary>
	static readonly Dictionary<int, int> sideActors = new Dictionary<int, int>();

	public static int EquipCount
	{
		get { return equips.Count; }
	}

	public static Equip GetEquip(int tab)
	{
		return tab >= 0 && tab < equips.Count ? equips[tab] : null;
	}

	public static bool Contain(int actorid)
	{
		return actors.ContainsKey(actorid);
	}

	public static bool IsOwnedActor(int actorid)
	{
		return Contain(actorid);
	}

	/// <summary>The owned actors that are not zombies.</summary>
	public static List<int> AllHumans
	{
		get
		{
			List<int> list = new List<int>();
			foreach (int id in actors.Keys)
			{
				Role role = CsRoleMgr.instance.GetRoleById(id);
				if (role != null && role.camp != 3) list.Add(id);
			}
			return list;
		}
	}

	/// <summary>
	/// The owned actors that can fight on a side: its camp (1 police, 2 bandits, 0 free), or every
	/// human for the single modes (4).
	/// </summary>
	public static BetterList<int> getAvailActor(int side)
	{
		BetterList<int> list = new BetterList<int>();
		foreach (int id in side == 4 ? AllHumans : new List<int>(actors.Keys))
		{
			Role role = CsRoleMgr.instance.GetRoleById(id);
			if (side == 4 || (role != null && role.camp == side)) list.Add(id);
		}
		return list;
	}

	/// <summary>The actor chosen for the side, else the first that can fight on it.</summary>
	public static int GetActorid(int side)
	{
		int id;
		if (sideActors.TryGetValue(side, out id)) return id;
		BetterList<int> avail = getAvailActor(side);
		return avail.size > 0 ? avail[0] : -1;
	}

	/// <summary>Seconds left of a rented actor; 0 for one owned for good or not owned.</summary>
	public static int GetRemineTime(int actorid)
	{
		long desttime;
		if (!actors.TryGetValue(actorid, out desttime) || desttime <= 0) return 0;
		return Mathf.Max(0, ActivityManager.GetLeftTime(desttime));
	}

	/// <summary>A room's equipment limit is met when the special rule's item is held.</summary>
	public static bool HasEquip(int equiplimitid)
	{
		if (equiplimitid <= 0) return true;
		SpecialRule rule = CsGameRuleMgr.instance.GetSpecialRule(equiplimitid);
		return rule == null || rule.itemid <= 0 || DepotManager.Contains(rule.itemid);
	}

	/// <summary>
	/// Fire is the main weapon's damage, move its running speed, defence the best armour's; the
	/// stars sum the three.
	/// </summary>
	public static EquipScore getEquipScore(int tab)
	{
		EquipScore score = new EquipScore();
		Equip equip = GetEquip(tab);
		if (equip == null) return score;
		int id;
		if (equip.equipmap.TryGetValue(11, out id))
		{
			Gun gun = GameData.instance.GetGun(id);
			if (gun != null)
			{
				score.fire = Mathf.Clamp01(gun.damageBar / 100f);
				score.move = Mathf.Clamp01(gun.runBar / 100f);
			}
		}
		foreach (int itemid in equip.equipmap.Values)
		{
			Armor armor = GameData.instance.GetArmor(itemid);
			if (armor != null) score.def = Mathf.Max(score.def, Mathf.Clamp01(armor.ArmorBar / 100f));
		}
		score.score = Mathf.RoundToInt((score.def + score.fire + score.move) * 100f);
		return score;
	}

	public static void BuyActor(int actorid)
	{
		GsServer.Instance.Send(new CsBuyActor(actorid));
	}

	public static void RepairItem(int itemid)
	{
		GsServer.Instance.Send(new CsRepairItem(itemid, 0));
	}

	/// <summary>Repairs paying the gold asked.</summary>
	public static void RepairItem(int itemid, int gold)
	{
		GsServer.Instance.Send(new CsRepairItem(itemid, gold));
	}

	public static void Response(ScEquipInfo info)
	{
		equips.Clear();
		equips.AddRange(info.equips);
		actors.Clear();
		foreach (KeyValuePair<int, long> pair in info.actors) actors[pair.Key] = pair.Value;
		sideActors.Clear();
		foreach (KeyValuePair<int, int> pair in info.sideactors) sideActors[pair.Key] = pair.Value;
	}

	public static void Response(ScBuyActor buy)
	{
		if (buy.result != 0) return;
		actors[buy.actorid] = buy.desttime;
		if (onBuyActor != null) onBuyActor(buy.actorid);
	}

	public static void Response(ScRepairItem repair)
	{
		if (repair.result != 0) return;
		if (onEquipItemRepaired != null) onEquipItemRepaired(repair.itemid);
	}
}
