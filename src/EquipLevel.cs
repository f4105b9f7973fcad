using com.syvanex.data;
using UnityEngine;

/// <summary>
/// Row of star sprites showing an item's star level; no item shows none.
/// </summary>
public class EquipLevel : MonoBehaviour
{
	public UISprite[] stars;

	public void SetLevel(Item item)
	{
		SetLevel(item != null ? item.star : 0);
	}

	public void SetLevel(int star)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].gameObject.SetActive(i < star);
		}
	}
}
