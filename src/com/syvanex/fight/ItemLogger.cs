using System.Collections.Generic;
using UnityEngine;

namespace com.syvanex.fight
{
	/// <summary>
	/// The items lying in the battle, by drop id, so the server's pickup answer finds its object.
	/// </summary>
	public static class ItemLogger
	{
		static readonly Dictionary<int, GameObject> items = new Dictionary<int, GameObject>();

		public static void Add(int dropid, GameObject item)
		{
			GameObject old;
			// A drop id reused by the server replaces the stale object.
			if (items.TryGetValue(dropid, out old) && old != null && old != item)
			{
				Object.Destroy(old);
			}
			items[dropid] = item;
		}

		/// <summary>
		/// Takes the item out of the battle and returns its picker, or null when the id is unknown.
		/// </summary>
		public static AItemPicker Remove(int dropid)
		{
			GameObject item;
			if (!items.TryGetValue(dropid, out item))
			{
				return null;
			}
			items.Remove(dropid);
			if (item == null)
			{
				return null;
			}
			AItemPicker picker = item.GetComponent<AItemPicker>();
			Object.Destroy(item);
			return picker;
		}

		public static void Destroy()
		{
			foreach (GameObject item in items.Values)
			{
				if (item != null)
				{
					Object.Destroy(item);
				}
			}
			items.Clear();
		}
	}
}
