/// <summary>
/// Where a league member stands: 1 in a team, 2 in a team being created, 3 a substitute; Other is
/// none of these.
/// </summary>
public static class LeagueMemberType
{
	public const int Other = 0;
}
