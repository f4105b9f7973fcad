using System;
using client;

/// <summary>
/// The match's state on this client: which mode it runs (online or one of the offline modes),
/// the round, the bomb and what the hero may do right now.
/// </summary>
public static partial class Status
{
	public static event Action RoundingChanged;

	/// <summary>The event that started the offline mode (OfflineEvents.*).</summary>
	public static IndexedString mode;
	public static bool online;
	public static bool InBattle;
	public static bool Joined;
	public static bool WaitingRelive;
	public static bool ScoreRolling;
	public static bool GlideEnabled;

	public static int RoundCount;
	public static int RoundRemainTime;
	public static int PrepareRemainTime;
	public static int PVE_Round;
	public static int PVE_Round_Max;
	public static int PoliceWins;
	public static int TerristWins;

	public static bool BombPlanted;
	public static bool BombOpering;
	public static int BombOperator = -1;
	public static int BombPicker = -1;

	static bool rounding;

	public static bool Rounding
	{
		get { return rounding; }
	}

	public static bool HasActive
	{
		get { return rounding; }
	}

	public static bool HasMove
	{
		get { return rounding; }
	}

	public static bool HasFire
	{
		get { return rounding; }
	}

	public static void SetRoundState(bool state)
	{
		if (rounding == state) return;
		rounding = state;
		if (RoundingChanged != null) RoundingChanged();
	}

	/// <summary>
	/// Clears what a round leaves behind: the bomb and the relive wait.
	/// </summary>
	public static void ResetRoundEnd()
	{
		BombPlanted = false;
		BombOpering = false;
		BombOperator = -1;
		BombPicker = -1;
		WaitingRelive = false;
	}

	public static void Reset()
	{
		ResetRoundEnd();
		SetRoundState(false);
		online = false;
		InBattle = false;
		Joined = false;
		ScoreRolling = false;
		GlideEnabled = false;
		RoundCount = 0;
		RoundRemainTime = 0;
		PrepareRemainTime = 0;
		PVE_Round = 0;
		PVE_Round_Max = 0;
		PoliceWins = 0;
		TerristWins = 0;
	}
}
