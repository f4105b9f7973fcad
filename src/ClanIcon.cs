/// <summary>
/// A guild icon to choose from.
/// </summary>
public class ClanIcon
{
	public int id;
}
