using UnityEngine;

/// <summary>
/// The first battle's tutorial (the offline green mode): a run of guides, shown one at a time on
/// the GreenPanel. A guide is shown, the player reads it (TaskReceive), does what it asks and the
/// guide is complete (TaskComplete): its cheer plays and the next one shows. Out of the green mode
/// the tutorial counts as done.
/// </summary>
public static class AGreenGuider
{
	/// <summary>Guides of the tutorial's tasks that the battle code checks.</summary>
	const int AimPursueGuide = 5;
	const int TakeInGuide = 6;

	static bool done = true;
	static bool received;

	public static int CurrentID;
	public static int looks;

	public static bool IsDone
	{
		get { return done; }
	}

	public static bool IsUndone
	{
		get { return !done; }
	}

	/// <summary>The main weapon may be taken once its guide has come.</summary>
	public static bool HasTakeIn
	{
		get { return !done && CurrentID >= TakeInGuide; }
	}

	public static bool GuideAimPursue
	{
		get { return GuideTask(AimPursueGuide); }
	}

	/// <summary>The guide is the current one and the player has read it.</summary>
	public static bool GuideTask(int guideid)
	{
		return !done && received && CurrentID == guideid;
	}

	/// <summary>
	/// fresh: no tutorial (done). Otherwise the tutorial waits before its first guide; the green
	/// mode's server starts it with TaskComplete.
	/// </summary>
	public static void Reset(bool fresh)
	{
		done = fresh;
		CurrentID = 0;
		looks = 0;
		received = false;
	}

	public static void Done()
	{
		done = true;
		received = false;
	}

	public static void TaskReceive()
	{
		received = true;
	}

	/// <summary>
	/// Ends the current guide and shows the next, if the guide table has one.
	/// </summary>
	public static void TaskComplete()
	{
		if (done) return;
		GreenPanel panel = GreenPanel.Instance;
		if (panel != null && CurrentID > 0)
		{
			panel.Encourage(CurrentID);
		}
		received = false;
		looks = 0;
		if (GuideConfigs.Instance.GetGuide(CurrentID + 1) == null)
		{
			return;
		}
		CurrentID++;
		if (panel != null)
		{
			panel.Show(CurrentID);
		}
	}
}
