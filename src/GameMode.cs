using System;

/// <summary>
/// A game mode row, and the ids of the modes the code tells apart by name.
/// </summary>
[Serializable]
public class GameMode
{
	public const int BombKill = 2;
	public const int dancing = 14;

	public int id;
	public string name;
	public int newMode;
}
