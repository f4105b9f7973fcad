using System;
using System.Collections.Generic;
using client;

/// <summary>
/// State of a hide-and-seek battle: who hides as which prop, the hero's lock (a locked hider
/// stands still with a free camera), star points, praises and the props offered to choose from.
/// </summary>
public static class HideSeek
{
	public static event Action LockedChanged;
	public static event Action PointChanged;
	public static event Action<int, int> PraiseChanged;
	public static event Action PropNotify;

	public static float CameraDis = 3f;
	public static float Rotation;
	public static int ChooseTime;
	public static bool Final;
	public static bool Praised;
	public static float FireRate = 1f;
	public static float SpeedAcc;

	public static readonly List<int> PropIds = new List<int>();

	static readonly Dictionary<int, int> hiders = new Dictionary<int, int>();
	static readonly Dictionary<int, int> praises = new Dictionary<int, int>();

	static bool locked;
	public static bool Locked
	{
		get { return locked; }
		set
		{
			if (locked == value) return;
			locked = value;
			TouchRotator.rootRotate = !locked;
			if (LockedChanged != null) LockedChanged();
		}
	}

	static int point;
	public static int Point
	{
		get { return point; }
		set
		{
			point = value;
			if (PointChanged != null) PointChanged();
		}
	}

	/// <summary>Hiders are side 2, seekers side 1.</summary>
	public static int HeroSide { get { return HeroIn ? 2 : 1; } }

	public static bool HeroIn { get { return Contain(DataPool.HeroID); } }

	public static void Attach(int roleid, int randid)
	{
		hiders[roleid] = randid;
	}

	public static bool Contain(int roleid)
	{
		return hiders.ContainsKey(roleid);
	}

	public static void Praise(int doerid, int roleid, int num)
	{
		praises[roleid] = num;
		if (PraiseChanged != null) PraiseChanged(doerid, roleid);
	}

	public static int GetPraise(int roleid)
	{
		int num;
		return praises.TryGetValue(roleid, out num) ? num : 0;
	}

	/// <summary>
	/// The props the round's winner may choose from next.
	/// </summary>
	public static void Win(List<int> props)
	{
		PropIds.Clear();
		if (props != null) PropIds.AddRange(props);
		if (PropNotify != null) PropNotify();
	}
}
