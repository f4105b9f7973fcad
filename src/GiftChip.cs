/*
 * Shows one gift's icon, name and description, and hides the whole item when the gift details
 * cannot be set.
 */
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// 礼包碎片项.
/// </summary>
public class GiftChip : MonoBehaviour
{
    public UISprite icon;
    public UILabel nameLabel;
    public UILabel descLabel;

    public void SetGift(int giftid)
    {
        bool visible = GameData.SetGiftDetail(icon, nameLabel, descLabel, giftid);
        gameObject.SetActive(visible);
    }
}
