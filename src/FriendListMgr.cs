/// <summary>
/// The friend list: a friend whose status changed is drawn again.
/// </summary>
public class FriendListMgr : ListComponent<FriendStatus>
{
	public void ForceUpdate(FriendStatus status)
	{
		foreach (var item in renderedItems)
		{
			if (item.data.roleid == status.roleid)
			{
				item.data = status;
				item.ForceRender();
			}
		}
	}
}
