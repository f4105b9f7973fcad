/// <summary>
/// What a weapon's prepare (second) action is, beyond the sight types 1-3: the zombie hand's
/// charge.
/// </summary>
public enum PreparationType
{
	BIOHAND = 4,
}
