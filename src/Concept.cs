/// <summary>
/// Concept word ids that the code names by word.
/// </summary>
public enum Concept
{
	WEAPON = 9,
}
