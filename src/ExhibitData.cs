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
