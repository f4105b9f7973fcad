using UnityEngine;
using com.syvanex.data;

/// <summary>
/// Answers what kind a game mode, an item or a weapon is, from the ids and the tables.
/// </summary>
public static class Judger
{
	// Game modes the code tells apart.
	public const int ModeAlone = 3;
	public const int ModeBiochemistry = 5;
	public const int ModeHide = 8;
	public const int ModePvE = 12;

	// The melee weapon's equip position.
	public const int MeleePos = 50;

	public static bool IsAlone(int mode)
	{
		return mode == ModeAlone;
	}

	public static bool IsSingle(int mode)
	{
		return mode == ModeAlone;
	}

	public static bool IsBiochemistry(int mode)
	{
		return mode == ModeBiochemistry;
	}

	public static bool IsHide(int mode)
	{
		return mode == ModeHide;
	}

	public static bool IsPvE(int mode)
	{
		return mode == ModePvE;
	}

	/// <summary>
	/// A map can be played when its status is 1.
	/// </summary>
	public static bool IsOpen(int mapid)
	{
		Map map = CsGameRuleMgr.instance.getMap(mapid);
		return map != null && map.status == 1;
	}

	public static bool IsMelee(int weaponpos)
	{
		return weaponpos == MeleePos;
	}

	public static bool IsMeleeByID(int id)
	{
		return GameData.instance.GetMelee(id) != null;
	}

	public static bool IsConventionalByID(int id)
	{
		return GameData.instance.GetGun(id) != null;
	}

	public static bool IsGrenade(int id)
	{
		return GameData.instance.GetGrenade(id) != null;
	}

	public static bool IsLauncher(int id)
	{
		return GameData.instance.GetLauncher(id) != null;
	}

	/// <summary>
	/// Whether the launcher throws grenades rather than firing rockets.
	/// </summary>
	public static bool IsGrenader(int launcherid)
	{
		Launcher launcher = GameData.instance.GetLauncher(launcherid);
		return launcher != null && launcher.grenader != 0;
	}

	/// <summary>
	/// The launcher that throws the grenade.
	/// </summary>
	public static int GetLauncher(int grenadeid)
	{
		return GameData.instance.GetGrenade(grenadeid).launcher;
	}

	public static int GetWeaponPos(int id)
	{
		return GameData.instance.getItem(id).equipPos;
	}

	public static bool IsBullet(Item item)
	{
		return GameData.instance.GetAmmo(item.id) != null;
	}

	public static bool IsSubjoin(Item item)
	{
		return GameData.instance.GetSubjoin(item.id) != null;
	}

	public static bool IsWeapon(Item item, bool grenade)
	{
		return IsConventionalByID(item.id) || IsMeleeByID(item.id) || IsLauncher(item.id)
			|| (grenade && IsGrenade(item.id));
	}

	public static int SightType(int sightID)
	{
		Sight sight = GameData.instance.GetSight(sightID);
		return sight == null ? -1 : sight.type;
	}

	public static bool IsSight1or2(int sightID)
	{
		int type = SightType(sightID);
		return type == 1 || type == 2;
	}

	public static bool IsSight3(int sightID)
	{
		return SightType(sightID) == 3;
	}

	/// <summary>
	/// Finds the level tag sprite under the item's object when none is bound.
	/// </summary>
	public static void GetLevelTag(Transform trans, ref UISprite levelTag)
	{
		if (levelTag != null) {
			return;
		}
		Transform child = trans.Find("LevelTag");
		if (child != null) {
			levelTag = child.GetComponent<UISprite>();
		}
	}

	/// <summary>
	/// Shows the item's level tag, or hides the sprite when it has none.
	/// </summary>
	public static void SetLevelTag(UISprite levelTag, string tag)
	{
		if (levelTag == null) {
			return;
		}
		if (string.IsNullOrEmpty(tag)) {
			levelTag.gameObject.SetActive(false);
			return;
		}
		levelTag.spriteName = tag;
		levelTag.gameObject.SetActive(true);
	}

	public static void ShowPromote(Part part)
	{
		WindowMgr.LoadWindow("PromoteWindow");
	}
}
