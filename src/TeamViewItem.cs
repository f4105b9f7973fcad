using UnityEngine;

/// <summary>
/// The death panel's card of the fighter being watched: name, level, medals and weapon.
/// </summary>
public class TeamViewItem : MonoBehaviour
{
	public UILabel playerName;
	public UILabel level;
	public UILabel weapon;
	public MedalStatics medals;

	public TeammateInfo data;

	public void ForceRender()
	{
		playerName.text = data.name;
		level.text = string.Format("LV.{0}", data.rank);
		var item = GameData.instance.getItem(data.weaponid);
		weapon.text = item != null ? item.name : string.Empty;
		medals.gameObject.SetActive(data.medalCount != null);
		if (data.medalCount != null)
		{
			medals.SetCount(data.medalCount);
		}
	}
}
