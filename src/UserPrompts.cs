/*
 * Per-server, per-user settings and daily counters kept in PlayerPrefs, with keys built by
 * Identity. Response resets the daily counters when the saved date differs from today, runs
 * TimeLimit.TryNotice and drops the cached block values. The block values are cached in statics
 * where -1 means "not loaded yet" and reloaded on the next read. QuickMode lives only in memory
 * and defaults to 1.
 */
using System;
using UnityEngine;
using System.Text;
using openau;

public class UserPrompts
{
    /// <summary>
    /// -1 is the "not loaded" marker, so a stored value of -1 would be read from PlayerPrefs again
    /// on every access.
    /// </summary>
    static int s_WorldBlock = -1;
    static int s_WorldBlock_Vip = -1;
    static int s_WorldBlock_Rank = -1;
    static int s_ClanBlock = -1;
    static int s_WhisperBlock = -1;
    static int s_WhisperBlock_Vip = -1;
    static int s_WhisperBlock_Rank = -1;
    static int s_QuickMode = -1;

    /// <summary>
    /// Clears ServerResponsed; only Response sets it again.
    /// </summary>
    public static void Initialize()
    {
        ServerResponsed = false;
    }

    public static void Response(ServerIDResponse response)
    {
        ServerResponsed = true;
        string nowDate = TodayDate;
        // Dates are compared as "yyyy-MM-dd" text, so a user with no saved date also differs and
        // starts today's counters at zero.
        string currentDate = DateTime.Now.ToString("yyyy-MM-dd");
        if (!currentDate.Equals(nowDate))
        {
            // EnhanceCounts and EquipCounts are not in this reset and carry over from day to day.
            TodayDate = currentDate;
            TodayWins = 0;
            TodayLoses = 0;
            TodayEnhances = 0;
            TodayEquips = 0;
            TodayDiscounts = 0;
            TimeLimitNotices = 0;
            HongBaoNotices = 0;
        }

        TimeLimit.TryNotice();

        // Dropping the caches makes the next block read go back to PlayerPrefs under the current
        // serverId and user id.
        ClearBlocks();
        s_QuickMode = -1;
    }



    public static bool ServerResponsed { get; private set; }

    /// <summary>
    /// Every access builds its key from the current identity, so these values follow
    /// GsServer.Instance.serverId and the user id, and writes go straight to PlayerPrefs.
    /// </summary>
    public static string TodayDate { get { return PlayerPrefs.GetString(Identity("TodayDate"), string.Empty); } set { PlayerPrefs.SetString(Identity("TodayDate"), value); } }
    public static int TodayWins { get { return PlayerPrefs.GetInt(Identity("TodayWins"), 0); } set { PlayerPrefs.SetInt(Identity("TodayWins"), value); } }

    public static int TodayLoses { get { return PlayerPrefs.GetInt(Identity("TodayLoses"), 0); } set { PlayerPrefs.SetInt(Identity("TodayLoses"), value); } }
    public static int TodayEnhances { get { return PlayerPrefs.GetInt(Identity("TodayEnhances"), 0); } set { PlayerPrefs.SetInt(Identity("TodayEnhances"), value); } }
    public static int EnhanceCounts { get { return PlayerPrefs.GetInt(Identity("EnhanceCounts"), 0); } set { PlayerPrefs.SetInt(Identity("EnhanceCounts"), value); } }
    public static int TodayEquips { get { return PlayerPrefs.GetInt(Identity("TodayEquips"), 0); } set { PlayerPrefs.SetInt(Identity("TodayEquips"), value); } }
    public static int EquipCounts { get { return PlayerPrefs.GetInt(Identity("EquipCounts"), 0); } set { PlayerPrefs.SetInt(Identity("EquipCounts"), value); } }

    public static int TodayDiscounts { get { return PlayerPrefs.GetInt(Identity("TodayDiscounts"), 0); } set { PlayerPrefs.SetInt(Identity("TodayDiscounts"), value); } }
    public static int TimeLimitNotices { get { return PlayerPrefs.GetInt(Identity("TimeLimitNotices"), 0); } set { PlayerPrefs.SetInt(Identity("TimeLimitNotices"), value); } }
    public static int HongBaoNotices { get { return PlayerPrefs.GetInt(Identity("HongBaoNotices"), 0); } set { PlayerPrefs.SetInt(Identity("HongBaoNotices"), value); } }


    /// <summary>
    /// Clears only the in-memory caches; the stored values are kept.
    /// </summary>
    static void ClearBlocks()
    {
        s_WorldBlock = -1;
        s_WorldBlock_Vip = -1;
        s_WorldBlock_Rank = -1;
        s_ClanBlock = -1;
        s_WhisperBlock = -1;
        s_WhisperBlock_Vip = -1;
        s_WhisperBlock_Rank = -1;
    }

    /// <summary>
    /// Also deletes the stored keys, so every block value reads as 0 afterwards.
    /// </summary>
    public static void ResetBlocks()
    {
        ClearBlocks();

        PlayerPrefs.DeleteKey(Identity("WorldBlock"));
        PlayerPrefs.DeleteKey(Identity("WorldBlock_VIP"));
        PlayerPrefs.DeleteKey(Identity("WorldBlock_Rank"));
        PlayerPrefs.DeleteKey(Identity("ClanBlock"));
        PlayerPrefs.DeleteKey(Identity("WhisperBlock"));
        PlayerPrefs.DeleteKey(Identity("WhisperBlock_VIP"));
        PlayerPrefs.DeleteKey(Identity("WhisperBlock_Rank"));
    }
    /// <summary>
    /// The getter loads once with a default of 0: a stored 3 is cached as 3. The setter updates the
    /// cache and the store together.
    /// </summary>
    public static int WorldBlock
    {
        get
        {
            if (s_WorldBlock == -1)
            {
                s_WorldBlock = PlayerPrefs.GetInt(Identity("WorldBlock"), 0);
            }
            return s_WorldBlock;
        }
        set
        {
            PlayerPrefs.SetInt(Identity("WorldBlock"), s_WorldBlock = value);
        }
    }
    /// <summary>
    /// Same caching as WorldBlock; the storage key is spelled "WorldBlock_VIP", the same key
    /// ResetBlocks deletes.
    /// </summary>
    public static int WorldBlock_VIP
    {
        get
        {
            if (s_WorldBlock_Vip == -1)
            {
                s_WorldBlock_Vip = PlayerPrefs.GetInt(Identity("WorldBlock_VIP"), 0);
            }
            return s_WorldBlock_Vip;
        }
        set
        {
            PlayerPrefs.SetInt(Identity("WorldBlock_VIP"), s_WorldBlock_Vip = value);
        }
    }
    public static int WorldBlock_Rank
    {
        get
        {
            if (s_WorldBlock_Rank == -1)
            {
                s_WorldBlock_Rank = PlayerPrefs.GetInt(Identity("WorldBlock_Rank"), 0);
            }
            return s_WorldBlock_Rank;
        }
        set
        {
            PlayerPrefs.SetInt(Identity("WorldBlock_Rank"), s_WorldBlock_Rank = value);
        }
    }
    /// <summary>
    /// Same load-once cache over "ClanBlock"; ClearBlocks forces the next read to reload it.
    /// </summary>
    public static int ClanBlock
    {
        get
        {
            if (s_ClanBlock == -1)
            {
                s_ClanBlock = PlayerPrefs.GetInt(Identity("ClanBlock"), 0);
            }
            return s_ClanBlock;
        }
        set
        {
            PlayerPrefs.SetInt(Identity("ClanBlock"), s_ClanBlock = value);
        }
    }
    /// <summary>
    /// Same load-once cache over "WhisperBlock", and the VIP and Rank variants below follow the
    /// same pattern.
    /// </summary>
    public static int WhisperBlock
    {
        get
        {
            if (s_WhisperBlock == -1)
            {
                s_WhisperBlock = PlayerPrefs.GetInt(Identity("WhisperBlock"), 0);
            }
            return s_WhisperBlock;
        }
        set
        {
            PlayerPrefs.SetInt(Identity("WhisperBlock"), s_WhisperBlock = value);
        }
    }
    public static int WhisperBlock_VIP
    {
        get
        {
            if (s_WhisperBlock_Vip == -1)
            {
                s_WhisperBlock_Vip = PlayerPrefs.GetInt(Identity("WhisperBlock_VIP"), 0);
            }
            return s_WhisperBlock_Vip;
        }
        set
        {
            PlayerPrefs.SetInt(Identity("WhisperBlock_VIP"), s_WhisperBlock_Vip = value);
        }
    }
    public static int WhisperBlock_Rank
    {
        get
        {
            if (s_WhisperBlock_Rank == -1)
            {
                s_WhisperBlock_Rank = PlayerPrefs.GetInt(Identity("WhisperBlock_Rank"), 0);
            }
            return s_WhisperBlock_Rank;
        }
        set
        {
            PlayerPrefs.SetInt(Identity("WhisperBlock_Rank"), s_WhisperBlock_Rank = value);
        }
    }

    /// <summary>
    /// Never stored: it reads 1 until set, and Response puts it back to -1, so it reads 1 again
    /// after the next server reply.
    /// </summary>
    public static int QuickMode
    {
        get
        {
            if (s_QuickMode == -1)
            {
                s_QuickMode = 1;
            }
            return s_QuickMode;
        }
        set
        {
            s_QuickMode = value;
        }
    }

    /// <summary>
    /// serverId 7, user id 1234 and "WorldBlock" give the key "7_1234_WorldBlock".
    /// </summary>
    static string Identity(string key)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(GsServer.Instance.serverId).Append("_");
        builder.Append(UserManager.GetUserId()).Append("_").Append(key);
        return builder.ToString();
    }
}
