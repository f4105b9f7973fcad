/// <summary>
/// A dropped item on the ground: its drop id, what it holds (para: gun id, honor amount or prop
/// id), who dropped it (doid, doside) and how long it lasts.
/// </summary>
public class DropInfo
{
	public int dropid;
	public ItemType type;
	public int para;
	public int doid = -1;
	public int doside;
	public int timeout;

	public static DropInfo FromGun(int dropid, int gunid, int roleid, int timeout)
	{
		return new DropInfo { dropid = dropid, type = ItemType.Gun, para = gunid, doid = roleid, timeout = timeout };
	}

	public static DropInfo FromItem(int dropid, int value, int killerid, int killerside, int timeout)
	{
		return new DropInfo { dropid = dropid, type = ItemType.Honor, para = value, doid = killerid, doside = killerside, timeout = timeout };
	}

	public static DropInfo FromProp(int dropid, int propid, int timeout)
	{
		return new DropInfo { dropid = dropid, type = ItemType.Prop, para = propid, timeout = timeout };
	}
}
