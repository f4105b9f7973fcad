/// <summary>
/// What a role is doing in a fight, as the server reports it in a friend's state.
/// </summary>
public enum FightType
{
	FRIEND = 1,
	FREE = 2,
	ENDLESS = 3,
	MATCH_CREATE = 4,
	MATCH_JOIN = 5,
	MATCH_FIGHT = 6,
}
