using System.Collections;
using UnityEngine;
/// <summary>
/// What the exhibition's lists show: an item (weapon or decoration) by id.
/// </summary>
public class ExhibitData
{
	public enum Type
	{
		Item,
	}

	public int id;
	public Type type;
}

/// <summary>
/// List container for exhibits; adds nothing to ListComponent.
/// </summary>
public class ExhibitList : ListComponent<ExhibitData>
{
	public GameObject highlightPrefab;
}

/// <summary>
/// An exhibit's row: the item's name.
/// </summary>
public class ExhibitListItem : BaseListItem<ExhibitData>
{
	public UILabel itemName;

	protected override IEnumerator RenderTask()
	{
		com.syvanex.data.Item item = GameData.instance.getItem(data.id);
		itemName.text = item != null ? item.name : string.Empty;
		yield break;
	}
}
