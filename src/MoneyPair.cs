using UnityEngine;

/// <summary>
/// One reward amount with its currency icon.
/// </summary>
public class MoneyPair : MonoBehaviour
{
	public UISprite icon;
	public UILabel amount;

	public void Set(string sprite, string value)
	{
		gameObject.SetActive(true);
		icon.spriteName = sprite;
		amount.text = value;
	}
}
