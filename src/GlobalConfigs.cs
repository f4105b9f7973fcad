/*
 * Caches camera-rotation tuning and volume settings in static fields backed by PlayerPrefs. Init
 * must run, after isPad is set, to fill the rotation cache with stored or default values. Each
 * setter updates the cache and the stored key in one step. EnterMainUI and LeaveMainUI reload the
 * volume cache from separate menu and in-battle keys.
 */
using UnityEngine;

public class GlobalConfigs
{
	public static bool isInReview = false;

	private static float rotateSpeedX, rotateSpeedY, rotateThreshold, rotateLowSpeed, rotateLowRatio, rotateHighSpeed, rotateHighRatio, rotateHighTime, rotateGamepad;
	private static float musicVolume = 1f, audioVolume = 1f;

	public static string UserName
	{
		get { return PlayerPrefs.GetString("UserName", string.Empty); }
		set { PlayerPrefs.SetString("UserName", value); }
	}

	public static string Password
	{
		get { return PlayerPrefs.GetString("Password", string.Empty); }
		set { PlayerPrefs.SetString("Password", value); }
	}

	public static void DeleteAll()
	{
		// Deletes only the rotation keys. UserName, Password and volume keys stay.
		DeleteConfigs();
	}

	public static void DeleteConfigs()
	{
		PlayerPrefs.DeleteKey("RotateSpeedX");
		PlayerPrefs.DeleteKey("RotateSpeedY");
		PlayerPrefs.DeleteKey("RotateThreshold");
		PlayerPrefs.DeleteKey("RotateLowSpeed");
		PlayerPrefs.DeleteKey("RotateLowRatio");
		PlayerPrefs.DeleteKey("RotateHighSpeed");
		PlayerPrefs.DeleteKey("RotateHighRatio");
		PlayerPrefs.DeleteKey("RotateHighTime");
		PlayerPrefs.DeleteKey("RotateGamepad");
		// Reloads the cache so the deleted keys fall back to their defaults at once.
		Init();
	}
	
	public static void Init()
	{
		// Pad defaults are half the other defaults: 20 against 40 for X, and 17.5 against 35 for
		// Y.
		float def = isPad ? 20f : 40f;
		GlobalConfigs.rotateSpeedX = PlayerPrefs.GetFloat("RotateSpeedX", def);
		def = isPad ? 17.5f : 35f;
		GlobalConfigs.rotateSpeedY = PlayerPrefs.GetFloat("RotateSpeedY", def);
		GlobalConfigs.rotateThreshold = PlayerPrefs.GetFloat("RotateThreshold", 5f);
		GlobalConfigs.rotateLowSpeed = PlayerPrefs.GetFloat("RotateLowSpeed", 0f);
		GlobalConfigs.rotateLowRatio = PlayerPrefs.GetFloat("RotateLowRatio", 1f);
		GlobalConfigs.rotateHighSpeed = PlayerPrefs.GetFloat("RotateHighSpeed", 0f);
		GlobalConfigs.rotateHighRatio = PlayerPrefs.GetFloat("RotateHighRatio", 3f);
		GlobalConfigs.rotateHighTime = PlayerPrefs.GetFloat("RotateHighTime", 1f);
		GlobalConfigs.rotateGamepad = PlayerPrefs.GetFloat("RotateGamepad", 144f);
	}
	
	public static float RotateSpeedX
	{
		get
		{
			return GlobalConfigs.rotateSpeedX;
		}

		set 
		{
			// The assignment inside the call stores the value in the cache and in PlayerPrefs
			// together. The other rotation setters follow the same pattern.
			PlayerPrefs.SetFloat("RotateSpeedX", GlobalConfigs.rotateSpeedX = value);
		}
	}
	public static float RotateSpeedY
	{
		get
		{
			return GlobalConfigs.rotateSpeedY;
		}

		set 
		{
			PlayerPrefs.SetFloat("RotateSpeedY", GlobalConfigs.rotateSpeedY = value);
		}
	}
	public static float RotateThreshold
	{
		get
		{
			return GlobalConfigs.rotateThreshold;
		}

		set 
		{
			PlayerPrefs.SetFloat("RotateThreshold", GlobalConfigs.rotateThreshold = value);
		}
	}
	public static float RotateLowSpeed
	{
		get
		{
			return GlobalConfigs.rotateLowSpeed;
		}

		set 
		{
			PlayerPrefs.SetFloat("RotateLowSpeed", GlobalConfigs.rotateLowSpeed = value);
		}
	}
	public static float RotateLowRatio
	{
		get
		{
			return GlobalConfigs.rotateLowRatio;
		}

		set 
		{
			PlayerPrefs.SetFloat("RotateLowRatio", GlobalConfigs.rotateLowRatio = value);
		}
	}
	public static float RotateHighSpeed
	{
		get
		{
			return GlobalConfigs.rotateHighSpeed;
		}

		set 
		{
			PlayerPrefs.SetFloat("RotateHighSpeed", GlobalConfigs.rotateHighSpeed = value);
		}
	}
	public static float RotateHighRatio
	{
		get
		{
			return GlobalConfigs.rotateHighRatio;
		}

		set 
		{
			PlayerPrefs.SetFloat("RotateHighRatio", GlobalConfigs.rotateHighRatio = value);
		}
	}
	public static float RotateHighTime
	{
		get
		{
			return GlobalConfigs.rotateHighTime;
		}

		set 
		{
			PlayerPrefs.SetFloat("RotateHighTime", GlobalConfigs.rotateHighTime = value);
		}
	}
	public static float RotateGamePad
	{
		get
		{
			return GlobalConfigs.rotateGamepad;
		}

		set 
		{
			PlayerPrefs.SetFloat("RotateGamepad", GlobalConfigs.rotateGamepad = value);
		}
	}
	
	public static void EnterMainUI()
	{
		GlobalConfigs.musicVolume = PlayerPrefs.GetFloat("Music", 1f);
		// Menu sound volume comes from NGUITools, where the Audio setter writes it outside battle.
		GlobalConfigs.audioVolume = NGUITools.soundVolume;
	}
	
	public static void LeaveMainUI()
	{
		GlobalConfigs.musicVolume = PlayerPrefs.GetFloat("MusicInBattle", 1f);
		GlobalConfigs.audioVolume = PlayerPrefs.GetFloat("AudioInBattle", 1f);
	}
	
	public static float Music
	{
		get
		{
			return GlobalConfigs.musicVolume;
		}

		set 
		{
			// Writes to the key for the current context, so menu and battle music volumes are kept
			// separately.
			PlayerPrefs.SetFloat(Status.InBattle ? "MusicInBattle" : "Music", value);
			AudioManager.MusicVolume = GlobalConfigs.musicVolume = value;
		}
	}
	
	public static float Audio
	{
		get
		{
			return GlobalConfigs.audioVolume;
		}

		set 
		{
			// In battle the value goes to AudioInBattle. Outside battle it goes to
			// NGUITools.soundVolume, which EnterMainUI reads back.
			GlobalConfigs.audioVolume = value;
			if (Status.InBattle)
			{
				PlayerPrefs.SetFloat("AudioInBattle", value);
			}
			else
			{
				NGUITools.soundVolume = value;
			}
		}
	}

	/// <summary>
	/// Read by Init for its defaults, so it must be set before Init runs.
	/// </summary>
	public static bool isPad = false;
}
