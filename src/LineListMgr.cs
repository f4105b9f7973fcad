/// <summary>
/// A list component for line entries that adds no members of its own.
/// </summary>
public class LineListMgr : ListComponent<LineItemData>
{
}
