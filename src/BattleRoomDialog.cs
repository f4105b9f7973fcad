using UnityEngine;

/// <summary>
/// What can be done with another member of the room: view the player or ask to be friends.
/// The friend request isn't offered in a qualifying match.
/// </summary>
public class BattleRoomDialog : Dialog
{
	public GameObject addFriend;

	int roleid;

	public void SetTarget(int roleid, bool qualifying)
	{
		this.roleid = roleid;
		addFriend.SetActive(!qualifying);
	}

	void onView(GameObject sender)
	{
		DialogMgr.Hide(this);
		ViewManager.View(roleid);
	}

	void onAddFriend(GameObject sender)
	{
		DialogMgr.Hide(this);
		FriendManager.Request(roleid);
	}
}
