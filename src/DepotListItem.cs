using System.Collections;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// A depot row: the item's icon, name and how many are held. Invalidate draws it again after
/// the depot changed.
/// </summary>
public class DepotListItem : BaseListItem<Item>
{
	public UITexture icon;
	public UILabel itemName;
	public UILabel count;

	protected override IEnumerator RenderTask()
	{
		itemName.text = data.name;
		count.text = DepotManager.GetItemCount(data.id).ToString();
		AssetLoader loader = WindowMgr.current.loader;
		string path = GameData.instance.GetIconPath(data);
		yield return loader.Load(path);
		icon.mainTexture = AssetLoader.getResource<Texture2D>(path);
	}

	public void Invalidate()
	{
		ForceRender();
	}
}
