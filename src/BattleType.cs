/// <summary>
/// The kind of battle being played, set when the battle scene is loaded.
/// </summary>
public enum BattleType
{
	None,
	Online,
	Rank,
	Robot,
	Range,
	Green,
}
