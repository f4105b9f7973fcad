/// <summary>
/// A line (a server's room hall) as the line window lists it: its number and how full it is.
/// </summary>
public class LineItemData
{
	public int line;
	public int playernum;
	public int maxnum;
}
