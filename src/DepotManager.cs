using System;
using System.Collections.Generic;
using com.syvanex.data;
using com.syvanex.item;
using Item = com.syvanex.item.Item;

/// <summary>
/// The player's depot as the server keeps it: each item he holds (count, wear, expiry) and the
/// decorations (subjoins) each actor wears. The server sends it all after login, then each
/// change, which raises onPackageChanged.
/// </summary>
public static class DepotManager
{
	/// <summary>Items changed (a count of 0 is gone) and the reason code of the change.</summary>
	public static event Action<LinkedList<Item>, int> onPackageChanged;

	public static readonly Dictionary<int, Item> packageItems = new Dictionary<int, Item>();
	/// <summary>Decoration item by slot, per actor.</summary>
	static readonly Dictionary<int, Dictionary<int, int>> subjoins = new Dictionary<int, Dictionary<int, int>>();

	public static void Initialize()
	{
		packageItems.Clear();
		subjoins.Clear();
	}

	public static Item GetDynamic(int itemid)
	{
		Item item;
		packageItems.TryGetValue(itemid, out item);
		return item;
	}

	public static bool Contains(int itemid)
	{
		return packageItems.ContainsKey(itemid);
	}

	/// <summary>
	/// True when any of the items is held.
	/// </summary>
	public static bool Contains(List<int> itemids)
	{
		return itemids.Exists(Contains);
	}

	public static int GetItemCount(int itemid)
	{
		Item item = GetDynamic(itemid);
		return item != null ? item.subcount : 0;
	}

	/// <summary>The wear left, from 0 to 1, of an item of that durability.</summary>
	public static float GetDisplayedDurationValue(int duration, int durability)
	{
		return durability <= 0 ? 1f : UnityEngine.Mathf.Clamp01((float)duration / durability);
	}

	/// <summary>The table rows of the items held in the depot's tab (item type).</summary>
	public static BetterList<com.syvanex.data.Item> GetGroupItems(int tab)
	{
		BetterList<com.syvanex.data.Item> list = new BetterList<com.syvanex.data.Item>();
		foreach (Item item in packageItems.Values)
		{
			com.syvanex.data.Item row = GameData.instance.getItem(item.id);
			if (row != null && row.type == tab) list.Add(row);
		}
		return list;
	}

	/// <summary>
	/// The highest version held of a weapon model, or null. A version is the stars an item has
	/// over the model's prototype.
	/// </summary>
	public static ItemIdVersion GetVersion(int modelType)
	{
		com.syvanex.data.Item prototype = GameData.instance.getItem(ResearchData.GetPrototype(modelType));
		if (prototype == null) return null;
		ItemIdVersion best = null;
		foreach (Item item in packageItems.Values)
		{
			com.syvanex.data.Item row = GameData.instance.getItem(item.id);
			if (row == null || row.modelType != modelType) continue;
			int version = row.star - prototype.star;
			if (best == null || version > best.version)
			{
				best = new ItemIdVersion { id = item.id, version = version };
			}
		}
		return best;
	}

	public static int GetCurrentVersion(int modelType)
	{
		ItemIdVersion version = GetVersion(modelType);
		return version != null ? version.version : -1;
	}

	public static int GunCount
	{
		get
		{
			int count = 0;
			foreach (int id in packageItems.Keys)
			{
				if (GameData.instance.GetGun(id) != null) count++;
			}
			return count;
		}
	}

	public static int ResearchCount
	{
		get
		{
			int count = 0;
			foreach (int id in packageItems.Keys)
			{
				if (ResearchData.GetPart(id) != null) count++;
			}
			return count;
		}
	}

	public static Dictionary<int, int> GetSubjoin(int actorid)
	{
		Dictionary<int, int> map;
		subjoins.TryGetValue(actorid, out map);
		return map;
	}

	public static int GetSubjoin(int actorid, int pos)
	{
		Dictionary<int, int> map = GetSubjoin(actorid);
		int id;
		return map != null && map.TryGetValue(pos, out id) ? id : -1;
	}

	/// <summary>Tells how long a timed item just won or bought will last.</summary>
	public static void PromopItemTime(int itemid)
	{
		Item item = GetDynamic(itemid);
		if (item != null && item.desttime > 0)
		{
			Callboard.Show(TextPool.Get(508, ActivityManager.FormatLeftTime(item.desttime)));
		}
	}

	public static string GetLeftTimeStr(int seconds)
	{
		return ActivityManager.FormatRemaineTime(seconds);
	}

	public static void Response(ScItemList list)
	{
		packageItems.Clear();
		foreach (Item item in list.items) packageItems[item.id] = item;
		subjoins.Clear();
		foreach (SubjoinInfo subjoin in list.subjoins)
		{
			subjoins[subjoin.actorid] = subjoin.subjoinmap.subjoins;
		}
	}

	public static void Response(ScItemChange change)
	{
		foreach (Item item in change.items)
		{
			if (item.subcount > 0) packageItems[item.id] = item;
			else packageItems.Remove(item.id);
		}
		if (onPackageChanged != null) onPackageChanged(new LinkedList<Item>(change.items), change.code);
	}

	public static void Response(ScSubjoinChange change)
	{
		subjoins[change.info.actorid] = change.info.subjoinmap.subjoins;
	}
}
