/*
 * Static battle exit state. Quitting records how the battle ended, points GlobalLevel.SyncLevel at
 * MainUI and loads the GameLoading scene, which then loads MainUI.
 */
using System;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.gclient;
using Commons;

public static class BattleManager
{
	public static bool ActiveQuit = false;

	/// <summary>
	/// Initialize sets this to -2. A quit event with no data sets -1; otherwise it holds the
	/// event's integer payload.
	/// </summary>
	public static int QuitMode = -2;
	
	public static BattleType Type = BattleType.None;
	
	private static bool initialized = false;
	
	public static void Initialize()
	{
		// Only the first call resets QuitMode; later calls return at once.
		if (initialized)
		{
			return;
		}
		initialized = true;

		QuitMode = -2;
	}
	
	public static void Quit(bool active = false)
	{
		ActiveQuit = active;
		GlobalLevel.SyncLevel = "MainUI";
		LevelLoader.Instance.LoadLevel("GameLoading");
	}

	private static void onBattleQuit(GameEvent e)
	{
		QuitMode = (e.data != null ? (int)e.data : -1);
		GlobalLevel.SyncLevel = "MainUI";
		LevelLoader.Instance.LoadLevel("GameLoading");
	}
}
