/*
 * Holds the filtered, sorted list of depot items for the current group, shared statically with the
 * UI. Each change call stores the group, rebuilds filteredItems from DepotManager's group list and
 * then raises onWeaponTabChanged. InitializeWeaponGroup also records the position but raises no
 * event.
 */
using System;
using System.Collections.Generic;
using com.syvanex.data;

/// <summary>
/// 当前装备状态
/// </summary>
public static class CurrentDepot
{
    /// <summary>
    /// Cleared and refilled in place on every Filter, so anything holding this reference sees the
    /// new contents.
    /// </summary>
    public static readonly List<Item> filteredItems = new List<Item>();
    public static int group = 0;
    public static int currpos = 0;
    public static event Action onWeaponTabChanged;

    private static readonly IComparer<Item> itemComparer = new ItemComparer();

    // 武器组初始化, 组 ＋ 位置
    public static void InitializeWeaponGroup(int tab, int position) {
        group = tab;
        currpos = position;
        Filter(tab, position);
    }

	public static void ChangeWeaponGroup (int tab, int position = 0)
	{
		group = tab;
		Filter (tab, position);

        if (onWeaponTabChanged != null) {
            onWeaponTabChanged.Invoke();
        }
	}

    public static void ChangeWeaponSubType(int tab, int subType) {
        group = tab;
        Filter(tab, 0, subType);

        if (onWeaponTabChanged != null) {
            onWeaponTabChanged.Invoke();
        }
    }

    private static void Filter(int tab, int position = 0, int subType = 0) {
        BetterList<Item> items = DepotManager.GetGroupItems(tab);
        filteredItems.Clear();
        if (items == null) {
            return;
        }

        // Zero for both copies the whole group. A nonzero position takes precedence over subType,
        // and only ChangeWeaponSubType passes a subType.
        if (position == 0 && subType == 0) {
            for (int i = 0, count = items.size; i < count; i++) {
                filteredItems.Add(items.buffer[i]);
            }
        } else if (position != 0) {
            foreach (var item in items) {
                if (item.equipPos == position) {
                    filteredItems.Add(item);
                }
            }
        } else if (subType != 0) {
            foreach (var item in items) {
                if (item.subType == subType) {
                    filteredItems.Add(item);
                }
            }
        }
        // 按品质排序
        filteredItems.Sort(itemComparer);
    }

    private class ItemComparer : IComparer<Item> {
        /// <summary>
        /// Orders by family descending, then star descending, then id ascending: family 3 sorts
        /// before family 2, and with equal family and star, id 10 comes before id 12.
        /// </summary>
        public int Compare(Item x, Item y) {
            var v = x.family - y.family;
            if (v != 0) {
                return -v;
            }
            v = x.star - y.star;
            if (v != 0) {
                return -v;
            }
            return x.id - y.id;
        }
    }
}
