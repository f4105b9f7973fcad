using System.Collections;
using UnityEngine;

/// <summary>
/// A friend's row: name, level, VIP badge and whether the friend is online.
/// </summary>
public class FriendListItem : BaseListItem<FriendStatus>
{
	public UILabel playerName;
	public UILabel level;
	public VipLevel vip;
	public GameObject online;

	protected override IEnumerator RenderTask()
	{
		playerName.text = data.property.name;
		level.text = string.Format("LV.{0}", data.property.rank);
		vip.SetLevel(data.property.vipstatus, false, false);
		online.SetActive(data.online);
		yield break;
	}
}
