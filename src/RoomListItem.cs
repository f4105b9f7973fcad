using System.Collections;
using com.syvanex.data;

/// <summary>
/// A room's row in the lobby of rooms: its title, mode, map and how many players it holds.
/// </summary>
public class RoomListItem : BaseListItem<RoomItemData>
{
	public UILabel title;
	public UILabel mode;
	public UILabel map;
	public UILabel players;

	protected override IEnumerator RenderTask()
	{
		title.text = data.status.roominfo.title;
		mode.text = EquipCondition.GetModeName(data.status.roominfo.gamemode, data.status.roominfo.equiplimitid);
		Map row = CsGameRuleMgr.instance.getMap(data.map);
		map.text = row != null ? row.name : string.Empty;
		players.text = data.memberCount + "/" + data.playerLimit;
		yield break;
	}
}
