using System;
using com.syvanex.fight;

/// <summary>
/// A room as the lobby lists it. Rooms waiting with free places come first, then by room id.
/// </summary>
public class RoomItemData : IComparable<RoomItemData>
{
	public int roomid;
	public RoomStatus status;
	public bool locked;
	public int memberCount;
	public int playerLimit;
	public int levelid;
	public int map;

	public RoomItemData(RoomStatus status)
	{
		this.status = status;
		roomid = status.roomid;
		locked = !string.IsNullOrEmpty(status.roominfo.password);
		memberCount = status.membercount;
		playerLimit = status.roominfo.playerlimits;
		levelid = status.levelid;
		map = status.roominfo.mapid;
	}

	bool Open
	{
		get { return status.started == 0 && memberCount < playerLimit; }
	}

	public int CompareTo(RoomItemData other)
	{
		if (Open != other.Open) return Open ? -1 : 1;
		return roomid.CompareTo(other.roomid);
	}
}
