/// <summary>
/// What the bomb holds the hero to (apart, as it asks who the hero is).
/// </summary>
public static partial class Status
{
	/// <summary>The hero is planting or defusing the bomb, which holds him in place.</summary>
	public static bool BombOperating
	{
		get { return BombOpering && UserManager.isOwner(BombOperator); }
	}
}
