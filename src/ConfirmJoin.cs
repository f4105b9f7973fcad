using UnityEngine;

/// <summary>
/// Asks before joining a room whose equipment limit the player doesn't meet.
/// </summary>
public class ConfirmJoin : Dialog
{
	public int roomid;

	void onYes(GameObject sender)
	{
		DialogMgr.Hide(this);
		FightManager.JoinRoom(roomid, true);
	}

	void onNo(GameObject sender)
	{
		DialogMgr.Hide(this);
	}
}
