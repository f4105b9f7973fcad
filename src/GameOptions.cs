using UnityEngine;

/// <summary>
/// The player's options kept in PlayerPrefs: voice, movable buttons and the last loading picture.
/// </summary>
public static class GameOptions
{
	public static bool VoiceOn
	{
		get { return PlayerPrefs.GetInt("VoiceOn", 1) != 0; }
		set { PlayerPrefs.SetInt("VoiceOn", value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public static bool IsMovable
	{
		get { return PlayerPrefs.GetInt("IsMovable", 0) != 0; }
		set { PlayerPrefs.SetInt("IsMovable", value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public static int LoadingPicIndex
	{
		get { return PlayerPrefs.GetInt("LoadingPicIndex", 0); }
		set { PlayerPrefs.SetInt("LoadingPicIndex", value); PlayerPrefs.Save(); }
	}

	public static void DeleteAll()
	{
		PlayerPrefs.DeleteKey("VoiceOn");
		PlayerPrefs.DeleteKey("IsMovable");
		PlayerPrefs.DeleteKey("LoadingPicIndex");
		PlayerPrefs.Save();
	}
}
