using System.Collections;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// The item detail modal ("PackItem"): an item's icon, name and description.
/// </summary>
public class ItemDetailModal : BaseModal
{
	public UITexture icon;
	public UILabel itemName;
	public UILabel info;

	public void ShowItem(Item item)
	{
		itemName.text = item.name;
		info.text = item.info;
		StartCoroutine(LoadIcon(item));
	}

	IEnumerator LoadIcon(Item item)
	{
		string path = GameData.instance.GetIconPath(item);
		yield return loader.Load(path);
		icon.mainTexture = AssetLoader.getResource<Texture2D>(path);
	}
}
