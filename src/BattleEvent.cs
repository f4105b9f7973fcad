using System;
using client;

/// <summary>
/// Event keys of the battle, and the direct battle notifications that the HUD hooks.
/// </summary>
public static class BattleEvent
{
	public static readonly IndexedString Battle_Begin = "Battle_Begin";
	public static readonly IndexedString Battle_Close = "Battle_Close";
	public static readonly IndexedString CountDown_Dead = "CountDown_Dead";
	public static readonly IndexedString CountDown_Round = "CountDown_Round";
	public static readonly IndexedString Data_Score_Both = "Data_Score_Both";
	public static readonly IndexedString Data_User_All = "Data_User_All";
	public static readonly IndexedString Data_User_Ammo = "Data_User_Ammo";
	public static readonly IndexedString Data_User_Equip = "Data_User_Equip";
	public static readonly IndexedString Data_User_HpAc = "Data_User_HpAc";
	public static readonly IndexedString Data_User_Kills = "Data_User_Kills";
	public static readonly IndexedString Data_User_Score = "Data_User_Score";
	public static readonly IndexedString Game_Tip_Hit = "Game_Tip_Hit";
	public static readonly IndexedString Game_Tip_Injure = "Game_Tip_Injure";
	public static readonly IndexedString Notice_Kill = "Notice_Kill";
	public static readonly IndexedString Notice_Private = "Notice_Private";
	public static readonly IndexedString Notice_Public = "Notice_Public";
	public static readonly IndexedString Player_Born = "Player_Born";
	public static readonly IndexedString Player_Dead = "Player_Dead";
	public static readonly IndexedString Player_Injure = "Player_Injure";

	/// <summary>
	/// Text id and its number argument (-1 for none) of a bio-mode notice. Called without a check,
	/// so it starts with an empty handler that the HUD adds to.
	/// </summary>
	public static Action<int, int> BioNotice = delegate { };
	/// <summary>Seconds until healing starts again.</summary>
	public static Action<float> HealCD;
	/// <summary>Duration and cooldown of the hero's skill.</summary>
	public static Action<float, float> SkillCD;
	public static Action ProtectionChanged;
	public static Action BioExpChange;
	public static Action ZombieChange;
}
