using UnityEngine;

/// <summary>
/// VIP badge: one sprite per VIP level.
/// </summary>
public class VipLevel : MonoBehaviour
{
	public UISprite icon;

	public static string GetVipLevel(int level)
	{
		return "vip" + level;
	}

	/// <summary>
	/// A level of zero hides the badge unless showZero; small picks the small badge.
	/// </summary>
	public void SetLevel(int level, bool showZero = true, bool small = false)
	{
		gameObject.SetActive(level > 0 || showZero);
		icon.spriteName = GetVipLevel(level) + (small ? "_s" : "");
	}
}
