/*
 * Activates the slot and writes the count at once, then waits on the caller's loader for the
 * item's icon before setting it.
 */
using System.Collections;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// One reward item: its icon and the count given.
/// </summary>
public class ItemPair : MonoBehaviour
{
	public UITexture icon;
	public UILabel count;

	public IEnumerator RenderTask(AssetLoader loader, int itemid, int num)
	{
		gameObject.SetActive(true);
		count.text = num.ToString();
		Item item = GameData.instance.getItem(itemid);
		// An unknown item id stops here, leaving the count shown and the icon as it was.
		if (item == null)
		{
			yield break;
		}
		string path = GameData.instance.GetIconPath(item);
		yield return loader.Load(path);
		icon.mainTexture = AssetLoader.getResource<Texture2D>(path);
	}
}
