/// <summary>
/// A list component for room entries that adds no members of its own.
/// </summary>
public class LobbyListMgr : ListComponent<RoomItemData>
{
}
