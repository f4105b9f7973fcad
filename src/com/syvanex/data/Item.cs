/*
 * Declares the serializable Item entry, a flat set of integer codes and resource or sprite
 * strings, and ItemMgr, which holds every entry in one list.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Item
	{
		public int id;
		public string name;
		public string info;
		public int type;
		public int subType;
		public int family;
		public int star;
		public int rarity;
		public int modelType;
		public int maxTime;
		public int durability;
		public int repairCost;
		public string levelTag;
		public string resource;
		public int tex;
		public string spriteName;
		public string sketchSprite;
		public string sketchType;
		public int equipPos;
		public int group;
		public int version;
	}

	[Serializable]
	public class ItemMgr
	{
		/// <summary>
		/// The field name matches the entry type, which a serializer that maps by field name
		/// depends on.
		/// </summary>
		public List<Item> Item;
	}
}
