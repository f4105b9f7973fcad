using System.Collections.Generic;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// The prizes of the common or the super gacha, by name.
/// </summary>
public class GachaListDialog : Dialog
{
	public enum Type
	{
		Common,
		Super,
	}

	public static Type type;

	public UILabel title;
	public UILabel prizes;

	public override void OnEnable()
	{
		title.text = type.ToString();
		List<string> names = new List<string>();
		foreach (GemGacha gacha in GameData.instance.gachas.Values)
		{
			Item item = GameData.instance.getItem(gacha.itemId);
			if (item != null)
			{
				names.Add(item.name);
			}
		}
		prizes.text = string.Join("\n", names.ToArray());
	}
}
