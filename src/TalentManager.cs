using System;
using com.syvanex.user;

/// <summary>
/// The player's talents as the server sums them: unspent points and the bonuses (percent) the
/// battle applies to reloading, accuracy, running and melee speed.
/// </summary>
public static class TalentManager
{
	public static event Action PointChanged;

	public static int Points;
	public static int ReloadAcc;
	public static int AccuratyAcc;
	public static int SpeedAcc;
	public static int MeleeAcc;

	public static bool PointAvailable
	{
		get { return Points > 0; }
	}

	public static void Response(ScTalentInfo info)
	{
		bool changed = Points != info.points;
		Points = info.points;
		ReloadAcc = info.reloadacc;
		AccuratyAcc = info.accuratyacc;
		SpeedAcc = info.speedacc;
		MeleeAcc = info.meleeacc;
		if (changed && PointChanged != null) PointChanged();
	}
}
