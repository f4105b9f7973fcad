using System.Collections;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// One prize of a week or month card: the item's icon and name.
/// </summary>
public class CardPrizeCell : MonoBehaviour
{
	public UITexture icon;
	public UILabel itemName;

	public void SetItemid(int cardid, int itemid)
	{
		Item item = GameData.instance.getItem(itemid);
		itemName.text = item != null ? item.name : string.Empty;
		if (item != null && gameObject.activeInHierarchy)
		{
			StartCoroutine(LoadIcon(item));
		}
	}

	IEnumerator LoadIcon(Item item)
	{
		AssetLoader loader = WindowMgr.current.loader;
		string path = GameData.instance.GetIconPath(item);
		yield return loader.Load(path);
		icon.mainTexture = AssetLoader.getResource<Texture2D>(path);
	}
}
